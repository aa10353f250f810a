using System;
using System.IO;
using System.Linq;
using System.Reflection;

/// <summary> Runs a scene as the example does, on a copy of data/ in a temporary folder, and reads its screen. </summary>
static class Play
{
	public static string folder;

	public static void Start(int scene, Action<string> prepare = null)
	{
		folder = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in new[] { "Characters.data", "Events.data" })
			File.Copy(Path.Combine(AppContext.BaseDirectory, "../../../../data", file), Path.Combine(folder, file));
		prepare?.Invoke(folder);
		Example.Start(scene, folder);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Example.Do(command);
	}

	//What the screen shows for a path.
	public static string Show(string path)
	{
		string line = Example.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
		return line?.Substring(path.Length + 2).TrimEnd('\r');
	}

	public static object Find(string path)
	{
		return Example.Find(path);
	}

	//Calls a method of any access, as the scripts call it on themselves.
	public static object Call(string path, string method, params object[] args)
	{
		object target = Find(path);
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}
}
