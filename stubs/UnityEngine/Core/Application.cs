// Stand-in for Unity's Application, plain: an Android player on a LAN, Japanese system language;
// persistentDataPath is a folder of this machine (settable by the host); OpenURL and Quit are
// logged (Quit also saves PlayerPrefs, as the player does); LoadLevel goes to the scene loader.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_persistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Where PlayerPrefs are saved. Default: a folder under the user's local app data (or /tmp);
        /// the host (a test) may set its own.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                    s_persistentDataPath = Path.Combine(root, "unity-standin", "persistent");
                }
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Japanese = 22
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
