// Stand-in for UnityEngine.SceneManagement: scenes are built by code through the builders
// registered with Engine.RegisterScene; LoadScene takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name => handle == -1 ? "DontDestroyOnLoad" : Engine.sceneNames.TryGetValue(handle, out var n) ? n : "";
        public bool isLoaded => handle == -1 || handle == Engine.activeScene.handle;
        public bool IsValid() => handle != 0;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(string name) => Engine.RequestScene(name);
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestScene(name);
        public static void LoadScene(int index) => Engine.RequestScene(Engine.SceneAt(index) ?? "");
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(name);
            pending.Add(op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(Engine.SceneAt(index) ?? "");

        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static void RaiseUnloaded(Scene old) { if (old.handle != 0) sceneUnloaded?.Invoke(old); }
        internal static void RaiseLoaded(Scene scene, Scene old)
        {
            foreach (var op in pending.ToList()) op.Complete();
            pending.Clear();
            Invoke(() => sceneLoaded?.Invoke(scene, LoadSceneMode.Single));
            Invoke(() => activeSceneChanged?.Invoke(old, scene));
        }
        static void Invoke(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
