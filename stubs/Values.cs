// Stand-in for the Unity engine (UnityEngine), not the engine itself: values, assets, audio, animation, input,
// settings, JSON and a plain display, in plain .NET. It holds only the members that the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
	public HeaderAttribute(string header)
	{
	}
}

public struct Vector3
{
	public float x;
	public float y;
	public float z;

	public static Vector3 up
	{
		get { return new Vector3(0f, 1f, 0f); }
	}

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator *(Vector3 a, float d)
	{
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}
}

public struct Color
{
	public float r;
	public float g;
	public float b;
	public float a;

	public static Color gray
	{
		get { return new Color(0.5f, 0.5f, 0.5f); }
	}

	public static Color white
	{
		get { return new Color(1f, 1f, 1f); }
	}

	public static Color magenta
	{
		get { return new Color(1f, 0f, 1f); }
	}

	public Color(float r, float g, float b, float a = 1f)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	//Written as the engine writes it, with three decimals.
	public override string ToString()
	{
		return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
	public float length;
}

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public bool mute;
	public bool loop;
	public float pitch = 1f;
	public float time;

	public bool isPlaying { get; private set; }

	public void Play()
	{
		time = 0f;
		isPlaying = clip != null;
	}

	public void Pause()
	{
		isPlaying = false;
	}

	public void UnPause()
	{
		isPlaying = clip != null;
	}

	//A clip that reaches its end stops with its time back at 0, or starts over when it loops.
	internal void Advance(float seconds)
	{
		if (!isPlaying)
			return;

		time += seconds * pitch;

		if (time < clip.length)
			return;

		if (loop)
		{
			time %= clip.length;
		}
		else
		{
			time = 0f;
			isPlaying = false;
		}
	}
}

public class Animator : Behaviour
{
	// The parameters set by the scripts, which the host's stand-in animation and screen read.
	public readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public void SetInteger(string name, int value)
	{
		values[name] = value;
	}

	public int GetInteger(string name)
	{
		return values.TryGetValue(name, out object value) ? (int)value : 0;
	}

	public void SetBool(string name, bool value)
	{
		values[name] = value;
	}
}

public static class Random
{
	private static readonly System.Random random = new System.Random();

	//The maximum is excluded.
	public static int Range(int minInclusive, int maxExclusive)
	{
		return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
	}

	public static float Range(float minInclusive, float maxInclusive)
	{
		return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}
}

public static class Time
{
	public static float deltaTime { get; internal set; }
}

public static class Input
{
	private static Dictionary<string, float> pressed = new Dictionary<string, float>();
	private static Dictionary<string, float> current = new Dictionary<string, float>();

	//For the host: presses a button, with an axis value, for the next frame only.
	public static void Press(string buttonName, float axis = 1f)
	{
		pressed[buttonName] = axis;
	}

	internal static void NextFrame()
	{
		current = pressed;
		pressed = new Dictionary<string, float>();
	}

	public static bool GetButtonDown(string buttonName)
	{
		return current.ContainsKey(buttonName);
	}

	public static float GetAxis(string axisName)
	{
		return current.TryGetValue(axisName, out float axis) ? axis : 0f;
	}
}

public static class Application
{
	// Set by the host: the folder that holds the game's data files.
	public static string dataPath { get; set; } = "data";

	// Read by the host, which ends when the game quits.
	public static bool hasQuit { get; internal set; }

	public static void Quit()
	{
		hasQuit = true;
	}
}

/// <summary>
/// Settings kept in a file in the data folder, so that they survive a restart once saved.
/// </summary>
public static class PlayerPrefs
{
	private static Dictionary<string, int> values;
	private static string loadedFrom;

	private static Dictionary<string, int> Values()
	{
		string path = Path.Combine(Application.dataPath, "PlayerPrefs.data");

		if (path != loadedFrom)
		{
			loadedFrom = path;
			values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		return values;
	}

	public static bool HasKey(string key)
	{
		return Values().ContainsKey(key);
	}

	public static int GetInt(string key)
	{
		return Values().TryGetValue(key, out int value) ? value : 0;
	}

	public static void SetInt(string key, int value)
	{
		Values()[key] = value;
	}

	public static void Save()
	{
		Dictionary<string, int> saved = Values();
		File.WriteAllLines(loadedFrom, saved.Select(p => p.Key + "=" + p.Value));
	}
}

/// <summary>
/// Hands on to Newtonsoft.Json: the fields of a class are written and read, public ones and those marked
/// SerializeField, and properties are not; null fields are left out, so that initialisers stand on reading.
/// </summary>
public static class JsonUtility
{
	private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ContractResolver = new FieldResolver(),
		NullValueHandling = NullValueHandling.Ignore,
		ObjectCreationHandling = ObjectCreationHandling.Replace
	};

	public static string ToJson(object obj, bool prettyPrint)
	{
		return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
	}

	//Malformed or empty text throws.
	public static T FromJson<T>(string json)
	{
		T result = JsonConvert.DeserializeObject<T>(json, settings);

		if (result == null)
			throw new ArgumentException("JSON parse error: the text holds no object.");

		return result;
	}

	private sealed class FieldResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = true;
			property.Writable = true;
			return property;
		}
	}
}

public struct Resolution
{
	public int width;
	public int height;
}

public enum FullScreenMode
{
	ExclusiveFullScreen,
	FullScreenWindow,
	MaximizedWindow,
	Windowed
}

/// <summary>
/// A plain stand-in display: a few modes, one of them listed twice as displays list a mode at two refresh rates.
/// </summary>
public static class Screen
{
	public static Resolution[] resolutions { get; } =
	{
		new Resolution { width = 1280, height = 720 },
		new Resolution { width = 1920, height = 1080 },
		new Resolution { width = 1920, height = 1080 },
		new Resolution { width = 2560, height = 1440 }
	};

	public static int width { get; private set; } = 1920;
	public static int height { get; private set; } = 1080;
	public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.ExclusiveFullScreen;

	public static bool fullScreen
	{
		get { return fullScreenMode != FullScreenMode.Windowed; }
	}

	public static void SetResolution(int width, int height, bool fullscreen)
	{
		Screen.width = width;
		Screen.height = height;

		if (fullscreen != fullScreen)
			fullScreenMode = fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
	}
}

public static class QualitySettings
{
	private static int level = 3;

	public static int GetQualityLevel()
	{
		return level;
	}

	public static void SetQualityLevel(int index)
	{
		level = index;
	}
}
