// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scenes have no content of
// their own here: the host builds it. A load takes effect at the end of the frame (see Engine).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active = string.Empty;

        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }
    }
}
