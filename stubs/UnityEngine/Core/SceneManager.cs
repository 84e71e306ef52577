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
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene, buildIndex = IndexOf(Engine.ActiveScene) };
        static int IndexOf(string name) { int i = 0; foreach (string n in Engine.SceneNames) { if (n == name) return i; i++; } return -1; }
        static string NameOf(int index) { int i = 0; foreach (string n in Engine.SceneNames) { if (i++ == index) return n; } return "#" + index; }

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
