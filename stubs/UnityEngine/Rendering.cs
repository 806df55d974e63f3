// Stand-in for Unity's rendering and animation components: the main camera (orthographic, size 5,
// 1080x1920 screen) with its screen/viewport/world conversions, renderers, Animator, Animation and
// ParticleSystem. They keep their state and draw or play nothing, but for the events of the clips
// a scene gives an Animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public float depth;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera current => main;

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
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
        public int sortingOrder;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer { }

    /// <summary>
    /// Keeps its parameters and the last state played. It plays only the clips the scene gives it
    /// (clips), once each, in game time: the first as it is enabled, another as Play or SetTrigger
    /// names it; as a clip passes an event's time, the event's function is called by name on the
    /// object's scripts, as Unity's animation events are.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public string CurrentState { get; private set; } = "";
        public readonly List<string> Triggers = new List<string>();
        public AnimationClip[] clips = new AnimationClip[0];
        AnimationClip playing;
        float clipTime;
        public void Play(string state) { if (state != CurrentState) Enter(state); }
        public void Play(string state, int layer) => Play(state);
        public void Play(string state, int layer, float normalizedTime) => Play(state);
        public void SetTrigger(string name) { parameters[name] = true; Triggers.Add(name); if (Array.Exists(clips, c => c.name == name)) Enter(name); }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void Rebind() { parameters.Clear(); CurrentState = ""; }
        public void Update(float dt) { }

        void OnEnable()
        {
            if (clips.Length == 0) return;
            Engine.Updating += Tick;
            Enter(clips[0].name);
        }
        void OnDisable() => Engine.Updating -= Tick;

        void Enter(string state)
        {
            CurrentState = state;
            playing = Array.Find(clips, c => c.name == state);
            clipTime = 0;
        }

        void Tick()
        {
            var clip = playing;
            if (clip == null) return;
            float from = clipTime;
            clipTime += Time.deltaTime * speed;
            foreach (var e in clip.events)
            {
                if (playing != clip) return;
                if (e.time >= from && e.time < clipTime) Call(e);
            }
            if (playing == clip && clip.events.All(e => e.time < clipTime)) playing = null;
        }

        /// <summary>The event's function on each script of the object: with no argument, or its object parameter.</summary>
        void Call(AnimationEvent e)
        {
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Engine.FindMethod(mb.GetType(), e.functionName, 0);
                if (m != null) Engine.Call(mb, m, new object[0]);
                else if ((m = Engine.FindMethod(mb.GetType(), e.functionName, 1)) != null) Engine.Call(mb, m, new object[] { e.objectReferenceParameter });
            }
        }
    }
    /// <summary>An animation clip of a scene: the events it calls as it plays.</summary>
    public sealed class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public Object objectReferenceParameter;
    }
    /// <summary>Plays nothing.</summary>
    public sealed class Animation : Behaviour
    {
        public bool Play(string name) => true;
    }

    /// <summary>Plays nothing; keeps whether it was told to play.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI: nothing is drawn; a button answers true in the frame in which the host
    /// clicks it by its text.
    /// </summary>
    public static class GUI
    {
        static string clicked;
        static GUI() { Engine.FrameEnded += () => clicked = null; }
        /// <summary>The host's click on the GUI button with this text, for this frame's OnGUI.</summary>
        public static void Click(string text) => clicked = text;
        public static bool Button(Rect position, string text) => text == clicked;
        public static void Label(Rect position, string text) { }
    }
}

namespace UnityEngine
{
    /// <summary>Unity's bridge to Android's Java classes: there is no Java runtime here, so an object does nothing.</summary>
    public class AndroidJavaObject : System.IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
