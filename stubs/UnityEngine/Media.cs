// Stand-in for the game engine's sound, animation, camera, rendering, GUI, screen and Android bridge types (UnityEngine), written from their callers in src/: they keep their values and show nothing; sounds and Android calls are logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        static void Log(AudioClip c) { if (c != null) Debug.Log("sound: " + c.name); }
        /// <summary>As the engine: a source on an inactive object or disabled does not play.</summary>
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            // isPlaying stays true until Stop, because this stub tracks no clip length; in the
            // engine a non-looping clip turns isPlaying false when it ends.
            isPlaying = clip != null; Log(clip);
        }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) => Log(c);
        public void Stop() => isPlaying = false;
    }

    /// <summary>Placeholder clip state: every clip lasts 0.5 s.</summary>
    public class AnimationState
    {
        public string name;
        public float speed = 1, time;
        public float length => 0.5f;
        internal bool playing;
    }

    public partial class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name creates and stores a new state here; the engine's indexer gives
                // null for a clip the Animation does not have.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool isPlaying => states.Values.Any(s => s.playing);
        /// <summary>Plays the clip from its current time (others stop).</summary>
        public bool Play(string name)
        {
            foreach (var s in states.Values) s.playing = false;
            this[name].playing = true;
            // This always returns true; the engine's Play returns false when no clip has that
            // name.
            return true;
        }

        /// <summary>Advances the playing clips of active, enabled Animations; a clip whose time leaves 0…length stops and rewinds.</summary>
        internal static void TickAll(float dt)
        {
            foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)))
            {
                if (!a.enabled) continue;
                foreach (var s in a.states.Values)
                {
                    if (!s.playing) continue;
                    s.time += s.speed * dt;
                    if (s.time < 0 || s.time > s.length) { s.playing = false; s.time = 0; }
                }
            }
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
        /// <summary>The enabled camera on the active object tagged MainCamera.</summary>
        public static Camera main =>
            Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        public Material() { }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        /// <summary>
        /// Reading material here returns the shared material itself; the engine creates a
        /// per-renderer copy on first access.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
    }

    public class ParticleSystem : Component { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        internal byte[] bytes;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
        public void Apply() { }
        /// <summary>Keeps the bytes; a PNG gives its size from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            // Only a PNG header is read, and the bytes are kept even when false is returned; the
            // engine's LoadImage also accepts JPG data.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            pixels = new Color[width * height];
            return true;
        }
    }

    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

    /// <summary>Immediate-mode GUI: keeps its settings, draws nothing.</summary>
    public static class GUI
    {
        public static int depth;
        public static void Label(Rect position, Texture image, GUIStyle style) { }
    }

    /// <summary>Editor gizmos: draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here, whereas the engine reports the real window or display
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum SystemLanguage { English, German, French, Spanish, Italian, Dutch, Portuguese, Russian, Japanese, Chinese, Unknown }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string method, params object[] args) =>
            Debug.Log("android: " + className + "." + method + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        /// <summary>A static object field gives a new stand-in object named after the field.</summary>
        public T GetStatic<T>(string field) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T);
    }
}
