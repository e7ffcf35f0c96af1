// Stand-in for Unity's SceneManagement.SceneManager, plain: LoadScene hands the name to the host's
// Loader at the start of the next frame (the old scene's roots, except DontDestroyOnLoad ones, are
// destroyed first); with no Loader the call is only logged.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host hook: builds the named scene's objects. Null = loads are only logged.</summary>
        public static Action<string> Loader;

        public static void LoadScene(string sceneName)
        {
            Debug.Log("LoadScene: " + sceneName + (Loader == null ? " (no scene loader)" : ""));
            if (Loader != null) Engine.RequestSceneLoad(sceneName);
        }
    }
}
