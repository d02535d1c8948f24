// Stand-in for UnityEngine.SceneManagement: every scene is blank, so an additive load adds nothing.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
        }
    }
}
