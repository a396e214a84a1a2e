// Stand-in for the Unity engine: SceneManager. Engine scenes are not written: loading a scene (at the start of
// the next frame, or when its AsyncOperation completes) destroys the scene's objects that are not kept across
// loads, makes the new scene active (named after the last part of the given name or path) and raises sceneLoaded.
using System;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        static Scene s_active;
        static int s_handles;
        static SceneManager() { Player.ResetHooks += () => { s_active = default(Scene); sceneLoaded = null; }; }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { new AsyncOperation(() => Switch(sceneName, mode)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new AsyncOperation(() => Switch(sceneName, mode), 2);
        }

        static void Switch(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var go in Player.SceneObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToArray())
                    Object.DestroyImmediate(go);
            string name = Path.GetFileNameWithoutExtension(sceneName.Replace('\\', '/'));
            s_active = new Scene { handle = ++s_handles, name = name, path = sceneName.Contains("/") ? sceneName : "Assets/Scenes/" + name + ".unity" };
            Debug.Log("Scene loaded: " + name);
            sceneLoaded?.Invoke(s_active, mode);
        }
    }
}
