// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a load, carried out at the end of the frame, ends every object of the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static Scene active;
		static string toLoad;

		public static void LoadScene(string name) => toLoad = name;
		public static Scene GetActiveScene() => active;

		internal static void LoadPending()
		{
			if (toLoad == null)
				return;
			foreach (GameObject o in objects.ToList())
				o.End();
			active.name = toLoad;
			toLoad = null;
		}
	}
}
