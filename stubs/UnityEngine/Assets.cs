// Stand-in for Unity's asset and media types: sprites, textures, materials, audio clips and the
// audio source. Nothing is drawn or played; the state is kept.
using System;

namespace UnityEngine
{
    public class Texture : Object { public int width = 1, height = 1; public FilterMode filterMode; public TextureWrapMode wrapMode; }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { RGBA32 = 4, RGB24 = 3, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public void Apply() { }
        public byte[] EncodeToPNG() => new byte[0];
        public static Texture2D whiteTexture => new Texture2D(4, 4);
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "Sprite" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
        /// <summary>A blank placeholder sprite named after the art it stands for.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100) };
    }
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Material() { }
        public Material(Material m) { mainTexture = m?.mainTexture; color = m?.color ?? Color.white; }
        public Material(Shader s) { }
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        readonly System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
        public void SetTextureOffset(string n, Vector2 v) { if (n == "_MainTex") mainTextureOffset = v; props[n + "_ST"] = v; }
        public Vector2 GetTextureOffset(string n) => n == "_MainTex" ? mainTextureOffset : props.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero;
        public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; props[n] = t; }
        public Texture GetTexture(string n) => n == "_MainTex" ? mainTexture : props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; props[n] = c; }
        public Color GetColor(string n) => n == "_Color" ? color : props.TryGetValue(n, out var v) ? (Color)v : Color.white;
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public static AudioClip Blank(string name) => new AudioClip { name = name };
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played as a one-shot and its effective volume (nothing is heard).</summary>
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; lastOneShotVolume = volume * volumeScale; }
    }
    public class AudioListener : Behaviour { public static float volume = 1; public static bool pause; }
}
