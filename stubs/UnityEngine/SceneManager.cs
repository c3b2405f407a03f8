// Stand-in for the Unity engine: scene loading and Application. A load takes place at the end of
// the frame (Engine.Frame). Not Unity's code.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.next = sceneName; }
	}
}

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath = "Assets";
		public static void LoadLevel(string name) { Engine.next = name; }
	}
}
