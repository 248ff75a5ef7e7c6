// Stand-in for the Unity engine: the one scene the host builds, and the scene events.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            // Any Scene value, even a default one, gives the host's root objects; Unity throws for
            // an invalid scene.
            return EngineLoop.SceneObjects().Where(g => g.transform.parent == null).ToArray();
        }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene> sceneUnloaded;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene();
        }

        internal static void RaiseLoaded()
        {
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }

        internal static void RaiseUnloaded()
        {
            sceneUnloaded?.Invoke(new Scene());
        }
    }
}
