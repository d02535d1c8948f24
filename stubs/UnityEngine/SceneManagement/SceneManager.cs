// Stand-in for UnityEngine.SceneManagement: every scene loaded by name is blank; a single load clears the objects not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        internal const int DontDestroyHandle = -1;
        internal static readonly List<string> names = new List<string> { "DontDestroyOnLoad", "Start" };

        readonly int sceneHandle;

        internal Scene(int handle)
        {
            sceneHandle = handle;
        }

        public int handle => sceneHandle;
        public string name => sceneHandle > 0 && sceneHandle < names.Count ? names[sceneHandle] : sceneHandle == DontDestroyHandle ? names[0] : null;
        public bool isLoaded => sceneHandle == DontDestroyHandle || SceneManager.loaded.Contains(sceneHandle);
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects()
        {
            int h = sceneHandle;
            return EngineLoop.roots.Where(go => go.sceneHandle == h).ToArray();
        }

        public bool Equals(Scene other) => sceneHandle == other.sceneHandle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => sceneHandle;
        public static bool operator ==(Scene a, Scene b) => a.sceneHandle == b.sceneHandle;
        public static bool operator !=(Scene a, Scene b) => a.sceneHandle != b.sceneHandle;
    }

    public class SceneManager
    {
        internal static readonly List<int> loaded = new List<int> { 1 };
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static int active = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene(active);


        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync("Scene" + sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.progress = 0.9f;
            pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(new Scene(loaded.FirstOrDefault(h => Scene.names[h] == sceneName)));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Unload(scene);
            op.MarkDone();
            return op;
        }

        static void Unload(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects())
            {
                Object.DestroyImmediate(go);
            }
            loaded.Remove(scene.handle);
        }

        // Loads waiting since an earlier frame, in order; one waiting for allowSceneActivation holds back the ones after it.
        internal static void ApplyPending()
        {
            while (pending.Count > 0 && pending[0].op.allowSceneActivation)
            {
                var (sceneName, mode, op) = pending[0];
                pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var handle in loaded.ToArray())
                    {
                        Unload(new Scene(handle));
                    }
                }
                Scene.names.Add(sceneName);
                var scene = new Scene(Scene.names.Count - 1);
                loaded.Add(scene.handle);
                if (mode == LoadSceneMode.Single)
                {
                    active = scene.handle;
                }
                op.Finish();
                EngineLoop.Guard(() => sceneLoaded?.Invoke(scene, mode));
            }
        }
    }
}
