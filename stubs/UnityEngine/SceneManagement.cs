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
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(string name) => Engine.RequestScene(name);
        /// <summary>
        /// The mode is ignored in this stub, so Additive does the same as the one-argument
        /// overload, whereas Unity keeps the open scenes and adds this one.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestScene(name);
        public static void LoadScene(int index) => Engine.RequestScene(Engine.SceneAt(index) ?? "");

        internal static void RaiseLoaded(Scene scene, Scene old)
        {
            try { activeSceneChanged?.Invoke(old, scene); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
