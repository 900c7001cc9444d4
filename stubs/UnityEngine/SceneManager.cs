// Stand-in for the Unity engine: scenes served from the build list that the host registers, loaded at the end of a step.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = EngineHost.sceneName, buildIndex = EngineHost.sceneIndex };
		public static void LoadScene(string sceneName) => EngineHost.RequestLoad(EngineHost.sceneNames.IndexOf(sceneName));
		public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => EngineHost.LoadAsync(sceneBuildIndex);
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		public static string loadedLevelName => EngineHost.sceneName;
		/// <summary>
		/// Quit and OpenURL only record the call here; Unity quits the player and opens the
		/// address.
		/// </summary>
		public static void Quit() => EngineHost.quitRequested = true;
		public static void OpenURL(string url) => EngineHost.openedURL = url;
	}

	public static class Resources
	{
		public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out Object asset) ? asset : null;

		// Every loaded object of that type, active or not: the scene's objects and their components, and the registered assets.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
			EngineHost.Live().SelectMany(g => g.components.Prepend<Object>(g)).Concat(EngineHost.resources.Values).OfType<T>().ToArray();
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.WriteLine(message);
	}
}
