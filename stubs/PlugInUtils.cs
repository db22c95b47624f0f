// Stand-in for the scene loader plug-in UnityEngine.PlugIn.Utils (not its code): loadSceneSV
// loads the named scene; sl shows nothing here.
using UnityEngine.SceneManagement;

namespace UnityEngine.PlugIn
{
	public static class Utils
	{
		public static void loadSceneSV (string sceneName) { SceneManager.LoadSceneAsync (sceneName); }
		public static void sl () { }
	}
}
