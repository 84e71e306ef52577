// Stand-in for UnityEngine.SceneManagement (Unity engine): loading a scene unloads the loaded one (but what
// is kept with DontDestroyOnLoad) at the end of the frame and runs the builder the host registered for it.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            LoadScene(sceneName);
            Engine.pendingOps.Add(op);
            return op;
        }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
