// Stand-in for Unity's rendering and animation components: the main camera (orthographic, size 5,
// 1080x1920 screen) with its screen/viewport/world conversions, renderers, Animator, Animation and
// ParticleSystem. They keep their state and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public float fieldOfView = 60;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();

        float HalfH => orthographicSize;
        float HalfW => orthographicSize * aspect;
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * HalfW, p.y + (v.y * 2 - 1) * HalfH, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3((w.x - p.x) / HalfW * 0.5f + 0.5f, (w.y - p.y) / HalfH * 0.5f + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public bool useWorldSpace = true;
        public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] ps) { points = (Vector3[])ps.Clone(); }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetWidth(float s, float e) { startWidth = s; endWidth = e; }
    }
    public sealed class TrailRenderer : Renderer { public float time = 1; public void Clear() { } }

    [Serializable]
    public class Keyframe { public float time, value; public Keyframe() { } public Keyframe(float t, float v) { time = t; value = v; } }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].value;
        }
    }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
    }
    /// <summary>Keeps its parameters and the last state played; no clip runs and no event fires.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        public string CurrentState { get; private set; } = "";
        public readonly List<string> Triggers = new List<string>();
        public void Play(string state) => CurrentState = state;
        public void Play(string state, int layer) => CurrentState = state;
        public void Play(string state, int layer, float normalizedTime) => CurrentState = state;
        public void CrossFade(string state, float t) => CurrentState = state;
        public void SetTrigger(string name) { parameters[name] = true; Triggers.Add(name); }
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Rebind() { parameters.Clear(); CurrentState = ""; }
        public void Update(float dt) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = CurrentState, normalizedTime = 1, length = 1 };
    }
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying => !string.IsNullOrEmpty(LastPlayed);
        public string LastPlayed { get; private set; }
        public bool Play() { LastPlayed = clip?.name ?? "default"; return true; }
        public bool Play(string name) { LastPlayed = name; return true; }
        public void Stop() => LastPlayed = null;
        public void Stop(string name) => LastPlayed = null;
        public bool IsPlaying(string name) => LastPlayed == name;
    }
    public class AnimationClip : Object { public float length = 1; }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float simulationSpeed { get; set; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public MinMaxCurve startSize { get; set; }
            public MinMaxCurve startLifetime { get; set; }
            public MinMaxCurve startSpeed { get; set; }
            public bool playOnAwake { get; set; }
        }
        public struct EmissionModule { public bool enabled { get; set; } public MinMaxCurve rateOverTime { get; set; } }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct EmitParams { public Vector3 position; public Vector3 velocity; public float startSize; public float startLifetime; public Color32 startColor; }
        internal float duration = 1;
        internal bool loop;
        internal MinMaxGradient startColor = new MinMaxGradient(Color.white);
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public int particleCount { get; private set; }
        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule();
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        public void Emit(EmitParams p, int count) { particleCount += count; }
        public void Simulate(float t) { }
    }
}

namespace UnityEngine
{
    /// <summary>Immediate-mode GUI: nothing is drawn, so no GUI button is ever pressed.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }
}

namespace UnityEngine
{
    /// <summary>Unity's bridge to Android's Java classes: there is no Java runtime here, so an object only holds its class name.</summary>
    public class AndroidJavaObject : System.IDisposable
    {
        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
