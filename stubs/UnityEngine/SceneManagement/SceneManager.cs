// Stand-in of Unity's SceneManager: LoadScene asks the engine stand-in to build the named scene with the
// host's builder at the end of the frame, after destroying every object not kept by DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.Log("LoadScene " + sceneName); Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}
