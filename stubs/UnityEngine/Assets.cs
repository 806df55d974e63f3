// Stand-in for Unity's asset and media types: sprites, textures, materials, audio clips and the
// audio source. Nothing is drawn or played; the state is kept.
namespace UnityEngine
{
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>True for PNG or JPEG data (by their leading bytes), as the real call fails on other data.</summary>
        public bool LoadImage(byte[] data) => data != null && (StartsWith(data, 0x89, 0x50, 0x4E, 0x47) || StartsWith(data, 0xFF, 0xD8, 0xFF));
        static bool StartsWith(byte[] data, params byte[] head) => data.Length >= head.Length && System.Linq.Enumerable.SequenceEqual(System.Linq.Enumerable.Take(data, head.Length), head);
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "Sprite" };
        /// <summary>A blank placeholder sprite named after the art it stands for.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100) };
    }
    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public void SetTextureOffset(string n, Vector2 v) { if (n == "_MainTex") mainTextureOffset = v; }
        public Vector2 GetTextureOffset(string n) => n == "_MainTex" ? mainTextureOffset : Vector2.zero;
    }

    public class AudioClip : Object
    {
        public static AudioClip Blank(string name) => new AudioClip { name = name };
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played as a one-shot (nothing is heard).</summary>
        public AudioClip lastOneShot { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }
}
