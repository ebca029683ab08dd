// Stand-in for UnityEngine.SceneManagement: scene loading by name or build index, through
// Application's scene loading (the engine stand-in's scene builders).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Application.LoadLevel(sceneBuildIndex);
        }
    }
}
