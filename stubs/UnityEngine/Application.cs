// Stand-in for the game engine's Application, Time, Input, KeyCode, PlayerPrefs, WWW, Resources and Debug (UnityEngine), written from their callers in src/ and the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        // Set by the host: false is the editor's edit mode.
        public static bool isPlaying { get; set; } = true;
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always English here, while Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        // Loads at the end of the frame.
        public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }
        public static void LoadLevel(int index) { EngineHost.RequestLoad(EngineHost.SceneName(index)); }
        public static void OpenURL(string url) { EngineHost.Write("open url: " + url); }
        /// <summary>
        /// This only sets EngineHost.QuitRequested. In a Unity player, Quit closes the application.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Equals deltaTime here, while Unity's smoothDeltaTime is smoothed over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        /// <summary>
        /// These values count up from 0, unlike Unity's character codes (Backspace 8, Space 32, A
        /// 97), so casting a key to int gives different numbers.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    // Strings in memory, written through to the host's file ("key<TAB>value" lines, escaped) when it names one.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string file;

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length == 2) values[Unescape(p[0])] = Unescape(p[1]);
            }
        }

        static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(file, sb.ToString());
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// This writes the file on every call, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    // No network: file:// reads the file, http(s)://HOST/PATH is served from EngineHost.WebRoot/HOST/PATH. Loads at once.
    public class WWW
    {
        readonly byte[] bytes;
        public readonly string error;
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (bytes != null) t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// The file is read completely before the constructor returns, unlike Unity's WWW, which
        /// downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            string path = null;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string rest = scheme < 0 ? null : url.Substring(scheme + 3);
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = rest;
            else if ((url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                     && EngineHost.WebRoot != null)
                path = Path.Combine(EngineHost.WebRoot, rest.Split('?')[0]);
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't resolve host or file: " + url;
        }
    }

    public static class Resources
    {
        // A prefab the host registered, built once as an asset (not in the scene).
        public static Object Load(string path) { return EngineHost.LoadAsset(path); }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { EngineHost.Write("warning: " + message); }
        public static void LogError(object message) { EngineHost.Write("error: " + message); }
    }
}
