// The example that does the engine's part for the game and its editors: it sets the data folder, registers the
// scene builders (Scenes) with the stand-in engine, loads a scene and runs frames, then carries out a command a line
// from standard input and prints the screen after each. Start: dotnet run --project example -- [scene] [data folder]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
	// The length of a frame, in seconds.
	const float FRAME = 0.1f;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : "data");
		Console.Write(Screen());

		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Do(line);
			Console.Write(Screen());
		}

		if (Application.hasQuit)
			Console.WriteLine("The game has quit.");
	}

	//Sets the data folder, loads the scene and runs its first frame.
	public static void Start(int scene, string dataFolder)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Application.dataPath = Path.GetFullPath(dataFolder);
		SceneManager.builder = Scenes.Build;
		SceneManager.LoadScene(scene);
		Engine.Frame(FRAME);
	}

	//Carries out a command as a user would, then runs a frame; a wait runs frames for that long.
	public static void Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);

		try
		{
			switch (words.FirstOrDefault())
			{
				case "wait":
					for (float left = float.Parse(words[1]); left > 0.0001f; left -= FRAME)
						Engine.Frame(FRAME);
					return;
				case "key":
					Input.Press(words[1], words.Length > 2 ? float.Parse(words[2]) : 1f);
					break;
				case "set":
					Change(Find(words[1]), command.Trim().Split(' ', 3).ElementAtOrDefault(2) ?? "");
					break;
				default:
					Call(words[0], words.Skip(1).ToArray());
					break;
			}
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine(e.InnerException);
		}
		catch (Exception e)
		{
			Console.WriteLine("Cannot read \"" + command + "\": " + e.Message);
		}

		Engine.Frame(FRAME);
	}

	//Finds a script of the scene by the name of its type, then the fields along the path, as in Game.powers[3].
	public static object Find(string path)
	{
		string[] parts = path.Split('.');
		object target = Scripts().FirstOrDefault(s => s.GetType().Name == parts[0]);

		foreach (string part in parts.Skip(1).TakeWhile(p => target != null))
		{
			string[] index = part.TrimEnd(']').Split('[');
			target = Scenes.Get(target, index[0]);

			if (index.Length > 1 && target is IList list)
				target = list[int.Parse(index[1])];
		}

		return target ?? throw new ArgumentException("there is nothing at " + path);
	}

	//Calls a public method, as a button's OnClick does.
	static void Call(string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		object target = Find(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length)
			?? throw new ArgumentException("there is no public method " + name + " taking " + args.Length + " values");

		method.Invoke(target, method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray());
	}

	//Does what a user does to a control.
	static void Change(object control, string value)
	{
		if (control is Selectable { interactable: false })
			throw new ArgumentException("the " + control.GetType().Name + " is locked");

		switch (control)
		{
			case GameObject gameObject: gameObject.SetActive(bool.Parse(value)); break;
			case InputField field: field.text = value; break;
			case Dropdown dropdown: dropdown.value = int.Parse(value); break;
			case Toggle toggle: toggle.isOn = bool.Parse(value); break;
			case Slider slider: slider.value = float.Parse(value); break;
			default: throw new ArgumentException("a " + control.GetType().Name + " is not a control");
		}
	}

	//The scripts at the top of the scene, kept ones included.
	static IEnumerable<MonoBehaviour> Scripts()
	{
		return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).Where(s => s.transform.parent == null && s.GetType().Assembly == typeof(Common).Assembly);
	}

	//The screen: a line for each field of the scene's scripts, by its path, then the display.
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();

		foreach (MonoBehaviour script in Scripts())
			Show(screen, script.GetType().Name, script);

		screen.AppendLine("display: " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + " " + UnityEngine.Screen.fullScreenMode + ", quality " + QualitySettings.GetQualityLevel());
		return screen.ToString();
	}

	static string Quote(string text)
	{
		return "\"" + text.Replace("\n", "\\n") + "\"";
	}

	static void Show(StringBuilder screen, string path, object value)
	{
		string text = value switch
		{
			GameObject gameObject => !gameObject.activeInHierarchy ? "hidden" : "shown" + (gameObject.transform.position.y != 0f ? " at height " + gameObject.transform.position.y.ToString("0.0") : ""),
			Component component when !component.gameObject.activeInHierarchy => "hidden",
			Text label => Quote(label.text) + (label.color.a > 0f ? "" : " (transparent)"),
			InputField field => Quote(field.text) + (field.interactable ? "" : " (locked)"),
			Dropdown dropdown => Quote(dropdown.captionText.text) + " of [" + string.Join(" | ", dropdown.options.Select(o => o.text)) + "]" + (dropdown.interactable ? "" : " (locked)"),
			Toggle toggle => toggle.isOn ? "on" : "off",
			Slider slider => slider.value.ToString(),
			Button button => button.interactable ? "enabled" : "disabled",
			Image image => (image.sprite?.name ?? "blank") + " " + image.color + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00") : ""),
			AudioSource source => source.clip == null ? "silent" : source.clip.name + (source.isPlaying ? " playing" : source.time > 0f ? " paused" : " stopped")
				+ " at " + source.time.ToString("0.0") + "s" + (source.pitch != 1f ? " at pitch " + source.pitch.ToString("0.00") : "") + (source.loop ? ", looping" : "") + (source.mute ? ", muted" : ""),
			Animator animator when animator.values.Count > 0 => string.Join(", ", animator.values.Select(p => p.Key + " " + p.Value)),
			_ => null
		};

		if (text != null)
		{
			screen.AppendLine(path + ": " + text);
		}
		else if (value is IList list)
		{
			for (int i = 0; i < list.Count; i++)
				Show(screen, path + "[" + i + "]", list[i]);
		}
		else if (value is MonoBehaviour script)
		{
			foreach (FieldInfo field in Scenes.Serialized(script))
				Show(screen, path + "." + field.Name, field.GetValue(script));
		}
	}
}
