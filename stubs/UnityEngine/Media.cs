// Stand-in for the Unity engine: textures (real PNG/JPEG through StbImageSharp and
// StbImageWriteSharp), materials, renderers, sprites, text, audio and animation on game time.
// Nothing is drawn; `dump` reports what each component shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height;
                pixels = new Color32[width * height];
                // Unity's rows run bottom to top.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int s = ((height - 1 - y) * width + x) * 4;
                        pixels[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                    }
                return true;
            }
            catch (Exception)
            {
                // Unity shows a question-mark image for data it cannot read.
                width = height = 8;
                pixels = new Color32[64];
                return false;
            }
        }
        byte[] Rgba()
        {
            var d = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    int s = ((height - 1 - y) * width + x) * 4;
                    d[s] = p.r; d[s + 1] = p.g; d[s + 2] = p.b; d[s + 3] = p.a;
                }
            return d;
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
            return ms.ToArray();
        }
        // With no renderer the screen is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    pixels[(y + destY) * width + x + destX] = new Color32(0, 0, 0, 255);
        }
        /// <summary>
        /// Apply has nothing to do in this stub, since pixels live only in this array; Unity
        /// uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool mip) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public void Release() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find gives a new shader for any name in this stub, where Unity gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        internal Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader s) { shader = s; name = s?.name ?? ""; }
        public Material(Material m) { shader = m.shader; name = m.name; properties = new Dictionary<string, object>(m.properties); }
        public Material() { }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string n, float v) => properties[n] = v;
        public float GetFloat(string n) => properties.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public void SetColor(string n, Color c) => properties[n] = c;
        public Color GetColor(string n) => properties.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string n, Texture t) => properties[n] = t;
        public Texture GetTexture(string n) => properties.TryGetValue(n, out var v) ? v as Texture : null;
        internal string Show()
        {
            var parts = new List<string> { "material " + name };
            if (mainTexture != null) parts.Add("texture " + (mainTexture.name != "" ? mainTexture.name : "(" + mainTexture.width + "x" + mainTexture.height + ")"));
            if (properties.ContainsKey("_Color")) parts.Add("colour " + color);
            parts.AddRange(properties.Where(p => p.Value is float).Select(p => p.Key + " " + ((float)p.Value).ToString("F2")));
            return string.Join(" ", parts);
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Renderer : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool instanced;
        public Material sharedMaterial
        {
            get => sharedMaterials.FirstOrDefault();
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        // A renderer's own copies, made at first use, as Unity makes them.
        public Material[] materials
        {
            get
            {
                if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
                return sharedMaterials;
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return materials[0]; }
            set { sharedMaterial = value; instanced = true; }
        }
        /// <summary>
        /// These bounds are centred on the transform and sized by its lossy scale, ignoring any
        /// mesh and the rotation; Unity gives the world-space box around the rendered geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        protected internal override string Describe() =>
            (on ? "" : "hidden ") + string.Join(", ", sharedMaterials.Where(m => m != null).Select(m => m.Show()));
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Mesh : Object { public Bounds bounds; }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => new Sprite { texture = tex, rect = rect, pivot = pivot, name = tex?.name ?? "" };
        /// <summary>
        /// pixelsPerUnit is dropped, so bounds always use 100 pixels a unit; Unity sizes the sprite
        /// by the value given.
        /// </summary>
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(tex, rect, pivot);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        protected internal override string Describe() =>
            (enabled ? "" : "hidden ") + "sprite " + (sprite == null ? "none" : sprite.name == "" ? "(" + (int)sprite.rect.width + "x" + (int)sprite.rect.height + ")" : sprite.name) + (color == Color.white ? "" : " colour " + color);
    }


    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public TextAlignment alignment;
        public FontStyle fontStyle;
        protected internal override string Describe() => "text \"" + text.Replace("\n", "\\n") + "\"" + (color == Color.white ? "" : " colour " + color);
    }

    public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; protected internal override string Describe() => "text \"" + text + "\""; }
    public class GUITexture : Behaviour { public Texture texture; public Color color = Color.white; }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Plays on game time: a clip plays for its length, or for ever when it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true, mute;
        public float volume = 1f, pitch = 1f;
        float startedAt = -1f, pausedAt = -1f;
        public bool isPlaying => startedAt >= 0 && pausedAt < 0 && clip != null && (loop || Time.time - startedAt < clip.length);
        public float time { get => startedAt < 0 || clip == null || clip.length <= 0 ? 0 : (Time.time - startedAt) % clip.length; set => startedAt = Time.time - value; }
        public void Play() { startedAt = Time.time; pausedAt = -1f; }
        /// <summary>
        /// The delay is ignored and the clip starts at once; Unity waits that many samples before
        /// playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { startedAt = -1f; pausedAt = -1f; }
        public void Pause() { if (isPlaying) pausedAt = Time.time; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        /// <summary>
        /// Only a log line comes out here and volumeScale is ignored; Unity plays the clip
        /// alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Engine.Log("Sound: " + c.name); }
        internal override void Activate() { if (playOnAwake && clip != null) Play(); }
        protected internal override string Describe() => isPlaying ? "playing sound " + clip.name + (loop ? " (loop)" : "") : "";
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f, weight = 1f;
        public WrapMode wrapMode;
        public bool enabled;
        internal float startedAt;
        public float length => clip.length;
        public float time { get => enabled ? (Time.time - startedAt) * speed : 0f; set => startedAt = Time.time - value / (speed == 0 ? 1 : speed); }
    }

    // Clips play on game time; a queued clip starts when the one before it ends.
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] AnimationState current;
        [NonSerialized] List<AnimationState> queue = new List<AnimationState>();

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (var c in clips.Where(c => c != null)) states[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode };
                }
                return states;
            }
        }
        public AnimationState this[string name] => States.TryGetValue(name, out var s) ? s : null;
        public IEnumerator GetEnumerator() => States.Values.ToList().GetEnumerator();

        WrapMode ModeOf(AnimationState s) => s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
        bool Ended(AnimationState s) => !(ModeOf(s) == WrapMode.Loop || ModeOf(s) == WrapMode.PingPong || ModeOf(s) == WrapMode.ClampForever) && s.time >= s.length;
        // Brings the queue up to the game's time.
        void Advance()
        {
            while (current != null && Ended(current))
            {
                float end = current.startedAt + current.length / (current.speed == 0 ? 1 : current.speed);
                current.enabled = false;
                current = null;
                if (queue.Count > 0)
                {
                    current = queue[0];
                    queue.RemoveAt(0);
                    current.enabled = true;
                    current.startedAt = end;
                }
            }
        }
        public bool isPlaying { get { Advance(); return current != null; } }
        public bool IsPlaying(string name) { Advance(); return current != null && current.name == name; }
        public bool Play() => clip != null ? Play(clip.name) : States.Count > 0 && Play(States.Keys.First());
        /// <summary>
        /// mode is ignored: every Play here stops the current clip and empties the queue, as there
        /// are no layers, where Unity's StopSameLayer leaves clips on other layers running.
        /// </summary>
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
        public bool Play(string name, PlayMode mode)
        {
            var s = this[name];
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            Stop();
            current = s;
            s.enabled = true;
            s.startedAt = Time.time;
            return true;
        }
        /// <summary>
        /// The fade time is ignored and the clip starts at once, where Unity blends it in over that
        /// time.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fade) => Play(name);
        public void CrossFade(string name, float fade, PlayMode mode) => Play(name);
        public AnimationState PlayQueued(string name) => PlayQueued(name, QueueMode.CompleteOthers);
        public AnimationState PlayQueued(string name, QueueMode mode)
        {
            var s = this[name];
            if (s == null) return null;
            Advance();
            if (mode == QueueMode.PlayNow || current == null) { Play(name); return s; }
            queue.Add(s);
            return s;
        }
        public AnimationState PlayQueued(string name, QueueMode mode, PlayMode pm) => PlayQueued(name, mode);
        public AnimationState CrossFadeQueued(string name) => PlayQueued(name);
        public AnimationState CrossFadeQueued(string name, float fade) => PlayQueued(name);
        public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode) => PlayQueued(name, mode);
        public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode, PlayMode pm) => PlayQueued(name, mode);
        public void Stop()
        {
            if (current != null) current.enabled = false;
            current = null;
            queue.Clear();
        }
        public void Stop(string name) { if (current != null && current.name == name) Stop(); }
        internal override void Activate() { if (playAutomatically && clip != null) Play(); }
        protected internal override string Describe() => isPlaying ? "playing clip " + current.name : "";
    }
}

namespace UnityEngine
{
    // No camera: a blank texture that never plays.
    public class WebCamTexture : Texture
    {
        public bool isPlaying => false;
        public void Play() { }
        public void Stop() { }
    }
}
