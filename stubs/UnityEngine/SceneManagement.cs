// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are the builders registered with
// EngineLoop.RegisterScene; an async load happens at the end of the next frame (see EngineLoop).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.LoadSceneAsync(sceneName);
    }
}
