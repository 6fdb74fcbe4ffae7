// Stand-in for UnityEngine.SceneManagement: scenes come from the host's scene table (Engine.Scenes) and load at
// the end of the frame, dropping the roots that DontDestroyOnLoad did not keep.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public bool isLoaded { get { return name == Engine.ActiveScene; } }
        public GameObject[] GetRootGameObjects() { return System.Linq.Enumerable.ToArray(Engine.Roots()); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}
