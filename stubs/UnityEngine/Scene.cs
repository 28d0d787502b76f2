// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are named groups of root
// objects; loading one asks Engine.SceneBuilder to create its objects. Not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>A handle to a loaded scene.</summary>
    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        public string name
        {
            get
            {
                Engine.SceneRecord record = Engine.FindScene(_handle);
                return record != null ? record.Name : null;
            }
        }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene's objects were built.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.CurrentSceneHandle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Single mode destroys every object not kept by DontDestroyOnLoad, builds the scene through
        /// Engine.SceneBuilder and makes it active; Additive mode only builds it. Called during a
        /// frame, the load happens when the frame ends.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestSceneLoad(sceneName, mode);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null) handler(scene, mode);
        }
    }
}
