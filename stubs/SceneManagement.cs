// Stand-in for Unity's scene loading: a scene is what the host registered under its name (Engine.AddScene).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.Load(sceneName);
        }
    }
}
