// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components, the messages that the
// engine sends to scripts (Awake, OnEnable, Start, Update, OnDisable), coroutines and frames, in plain .NET, so that
// the game's scripts run without Unity. It holds only the members that the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool destroyed;

	//Ends a game object at the end of the frame.
	public static void Destroy(Object obj)
	{
		Engine.destroyQueue.Add(obj);
	}

	//Keeps an object when another scene is loaded.
	public static void DontDestroyOnLoad(Object target)
	{
		(target as GameObject ?? ((Component)target).gameObject).kept = true;
	}

	public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
	{
		return Engine.objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
	}

	// As in the engine, a destroyed object compares equal to null and is false.
	private static bool IsNull(Object obj)
	{
		return obj is null || obj.destroyed;
	}

	public static bool operator ==(Object a, Object b)
	{
		return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b)
	{
		return !(a == b);
	}

	public static implicit operator bool(Object obj)
	{
		return !IsNull(obj);
	}

	public override bool Equals(object other)
	{
		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}

public class GameObject : Object
{
	internal readonly List<Component> components = new List<Component>();
	internal bool kept;

	public Transform transform { get; }
	public bool activeSelf { get; private set; } = true;

	public bool activeInHierarchy
	{
		get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
	}

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this, name = name };
		components.Add(transform);
		Engine.objects.Add(this);
	}

	public void SetActive(bool value)
	{
		bool wasActive = activeInHierarchy;
		activeSelf = value;

		if (wasActive != activeInHierarchy)
			Engine.Activate(this, value);
	}

	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}

	//Adds a component; a behaviour on an active object wakes at once.
	public Component AddComponent(Type type)
	{
		Component component = (Component)Activator.CreateInstance(type, true);
		component.gameObject = this;
		component.name = name;
		components.Add(component);

		if (component is Behaviour behaviour && activeInHierarchy)
			Engine.Wake(behaviour);

		return component;
	}

	public T GetComponent<T>() where T : Component
	{
		return components.OfType<T>().FirstOrDefault();
	}

	//Looks at this object first, then at its parents.
	public T GetComponentInParent<T>() where T : Component
	{
		return GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }

	public Transform transform
	{
		get { return gameObject.transform; }
	}

	public T GetComponent<T>() where T : Component
	{
		return gameObject.GetComponent<T>();
	}
}

public class Transform : Component
{
	internal readonly List<Transform> children = new List<Transform>();
	private Transform parentTransform;

	public Vector3 localPosition;

	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}

	public Vector3 position
	{
		get { return parent is null ? localPosition : parent.position + localPosition; }
		set { localPosition = parent is null ? value : value - parent.position; }
	}
}

public class Behaviour : Component
{
	internal bool awake;
	internal bool started;

	public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
	//Runs the routine to its first yield at once; the frames resume it.
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		Coroutine coroutine = new Coroutine(this, routine);
		Engine.coroutines.Add(coroutine);
		coroutine.Step();
		return coroutine;
	}

	public void StopCoroutine(Coroutine routine)
	{
		if (routine != null)
			routine.done = true;
	}
}

public sealed class Coroutine
{
	internal readonly MonoBehaviour owner;
	private readonly IEnumerator routine;
	internal float wait;
	internal bool done;

	internal Coroutine(MonoBehaviour owner, IEnumerator routine)
	{
		this.owner = owner;
		this.routine = routine;
	}

	internal void Step()
	{
		try
		{
			done = !routine.MoveNext();
			wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0f;
		}
		catch (Exception e)
		{
			done = true;
			Console.WriteLine(e);
		}
	}
}

public sealed class WaitForSeconds
{
	internal readonly float seconds;

	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

/// <summary>
/// The host's side of the stand-in: runs frames, loads scenes through the builder that the host registers with
/// SceneManager, and ends everything so that a test can start clean.
/// </summary>
public static class Engine
{
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Object> destroyQueue = new List<Object>();
	internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

	// The behaviours of the scene being built; they wake once it is whole, as a loaded scene does.
	private static List<Behaviour> loading;

	//Calls a message by name whatever its access; an exception in it is printed and the frame goes on.
	private static void Send(Behaviour behaviour, string message)
	{
		for (Type type = behaviour.GetType(); type != typeof(Behaviour); type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);

			if (method != null)
			{
				try
				{
					method.Invoke(behaviour, null);
				}
				catch (TargetInvocationException e)
				{
					Console.WriteLine(e.InnerException);
				}

				return;
			}
		}
	}

	internal static void Wake(Behaviour behaviour)
	{
		if (loading != null)
		{
			if (!loading.Contains(behaviour))
				loading.Add(behaviour);

			return;
		}

		if (!behaviour.awake)
		{
			behaviour.awake = true;
			Send(behaviour, "Awake");
		}

		if (behaviour.enabled && !behaviour.destroyed)
			Send(behaviour, "OnEnable");
	}

	//Sends OnEnable or OnDisable down an object and the children that it shows or hides.
	internal static void Activate(GameObject gameObject, bool active)
	{
		foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToList())
		{
			if (active)
				Wake(behaviour);
			else if (behaviour.awake && behaviour.enabled)
				Send(behaviour, "OnDisable");
		}

		foreach (Transform child in gameObject.transform.children.ToList())
		{
			if (child.gameObject.activeSelf)
				Activate(child.gameObject, active);
		}
	}

	//Ends an object and its children at once.
	private static void End(GameObject gameObject)
	{
		if (gameObject.destroyed)
			return;

		// Each child below sends its own OnDisable as it ends.
		if (gameObject.activeInHierarchy)
		{
			foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().Where(b => b.awake && b.enabled).ToList())
				Send(behaviour, "OnDisable");
		}

		foreach (Transform child in gameObject.transform.children.ToList())
			End(child.gameObject);

		gameObject.destroyed = true;
		gameObject.components.ForEach(c => c.destroyed = true);
		objects.Remove(gameObject);
	}

	private static bool IsKept(GameObject gameObject)
	{
		return gameObject.kept || (gameObject.transform.parent is not null && IsKept(gameObject.transform.parent.gameObject));
	}

	//Ends every object that is not kept, builds the scene, then wakes it.
	internal static void Load(Action build)
	{
		foreach (GameObject gameObject in objects.ToList())
		{
			if (!IsKept(gameObject))
				End(gameObject);
		}

		loading = new List<Behaviour>();
		build();
		List<Behaviour> built = loading;
		loading = null;

		foreach (Behaviour behaviour in built)
		{
			if (behaviour.gameObject.activeInHierarchy)
				Wake(behaviour);
		}
	}

	//Runs one frame: Start and Update, coroutines, playing audio, then the destroys.
	public static void Frame(float seconds)
	{
		Time.deltaTime = seconds;
		Input.NextFrame();

		List<Behaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.awake && b.enabled).ToList();

		foreach (Behaviour behaviour in live)
		{
			if (!behaviour.started && !behaviour.destroyed)
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
		}

		foreach (Behaviour behaviour in live)
		{
			if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				Send(behaviour, "Update");
		}

		foreach (Coroutine coroutine in coroutines.ToList())
		{
			if (!coroutine.done && !coroutine.owner.destroyed && (coroutine.wait -= seconds) <= 0.0001f)
				coroutine.Step();
		}

		coroutines.RemoveAll(c => c.done || c.owner.destroyed);

		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>(true))
			source.Advance(seconds);

		foreach (GameObject gameObject in destroyQueue.OfType<GameObject>().ToList())
			End(gameObject);

		destroyQueue.Clear();
	}

	//Ends everything, kept objects included.
	public static void Reset()
	{
		foreach (GameObject gameObject in objects.ToList())
			End(gameObject);

		destroyQueue.Clear();
		coroutines.Clear();
		Application.hasQuit = false;
	}
}
