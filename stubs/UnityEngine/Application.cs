// Stand-in for UnityEngine.Application: the loaded scene, scene loading through the engine
// stand-in's builders, quitting, and the player's paths and settings.
namespace UnityEngine
{
    /// <summary>
    /// Level loads are queued for Engine; internetReachability is a plain field left at
    /// LocalAreaNetwork, while Unity's read-only property reports the device's real connection.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string loadedLevelName { get; internal set; }

        internal static int loadedLevel = -1;

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return System.IO.Path.Combine(Engine.ResourcesRoot, "StreamingAssets"); }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(Engine.SceneName(index));
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.RequestLoad(name);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(Engine.SceneName(index));
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }
}
