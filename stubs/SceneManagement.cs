// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement), not the engine itself: a scene is
// built by the builder that the host registers, in plain .NET. It holds only the members that the scripts call.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
	public int buildIndex { get; internal set; }
}

public enum LoadSceneMode
{
	Single,
	Additive
}

public static class SceneManager
{
	// Set by the host: builds the scene of a build index, as the engine reads a scene file.
	public static Action<int> builder;

	public static event Action<Scene, LoadSceneMode> sceneLoaded;

	//Ends every object not kept, builds the scene, wakes it, then tells the scripts.
	public static void LoadScene(int sceneBuildIndex)
	{
		Engine.Load(() => builder(sceneBuildIndex));
		sceneLoaded?.Invoke(new Scene { buildIndex = sceneBuildIndex }, LoadSceneMode.Single);
	}
}
