// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): loads take effect at the end of
// the frame (EngineLoop.Step), building what the host registered for the scene's name.
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return EngineLoop.LiveObjects().Where(g => g.transform.parent == null && g.scene.name == n).ToArray();
        }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(EngineLoop.activeScene); }
        public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
            // Only isDone is kept; there is no progress or allowSceneActivation, so a load cannot
            // be held back as in Unity.
            return EngineLoop.pendingOperation = new AsyncOperation();
        }

        internal static void RaiseLoaded(Scene scene) { if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single); }
        internal static void ResetEvents() { sceneLoaded = null; }
    }
}
