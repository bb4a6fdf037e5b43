// Stand-in for the game engine's runtime loop (the host side of UnityEngine): scenes, frames, script messages, logging.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool building, buildingAsset;
        static readonly List<MonoBehaviour> loadQueue = new List<MonoBehaviour>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        static string pendingLevel;
        static double now, fixedNow;
        internal static int frame;

        public static List<string> Log { get; } = new List<string>();
        public static Action<string> LogSink;
        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string WebRoot { get; set; }
        public static string PlayerPrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Load(value); } }

        public static void Reset()
        {
            foreach (GameObject go in sceneObjects) MarkDestroyed(go);
            foreach (GameObject go in assets.Values) MarkDestroyed(go);
            sceneObjects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); loadQueue.Clear();
            invokes.Clear(); coroutines.Clear();
            sceneNames.Clear(); scenes.Clear(); prefabs.Clear(); assets.Clear();
            pendingLevel = null; building = buildingAsset = false;
            now = fixedNow = 0; frame = 0;
            Time.time = Time.deltaTime = 0; Time.timeScale = 1;
            Application.isPlaying = true; Application.loadedLevelName = "";
            QuitRequested = false; WebRoot = null;
            PlayerPrefs.Load(null);
            Input.held.Clear(); Input.down.Clear(); Input.tapped.Clear();
            Log.Clear(); ExceptionCount = 0;
            Physics2DWorld.Reset();
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneNames.Add(name); scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
        public static void LoadScene(string name) { Application.LoadLevel(name); Frame(); }
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame(); }

        public static void KeyDown(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); }
        // Held for the next frame only.
        public static void TapKey(KeyCode key) { KeyDown(key); Input.tapped.Add(key); }

        internal static void RequestLoad(string name)
        {
            if (scenes.ContainsKey(name)) pendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
        }
        internal static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "#" + index; }

        internal static Object LoadAsset(string path)
        {
            if (assets.TryGetValue(path, out GameObject go)) return go;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            buildingAsset = true;
            try { go = build(); } finally { buildingAsset = false; }
            return assets[path] = go;
        }

        public static void Frame()
        {
            frame++;
            if (!Application.isPlaying)
            {
                // Update runs on every Frame call here, while Unity's edit mode calls it only when
                // something in the scene changes.
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.GetType().IsDefined(typeof(ExecuteInEditMode), true))
                        Call(mb, "Update", null);
                EndInput();
                return;
            }
            // Each frame lasts exactly 1/60 second times timeScale. Application.targetFrameRate
            // and real elapsed time have no effect, unlike Unity's measured frame time.
            float dt = 1f / 60 * Time.timeScale;
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = dt;
            RunStarts();
            if (Time.timeScale > 0)
                while (fixedNow + 0.02 <= now + 1e-6)
                {
                    // The fixed step is always 0.02 s here, while in Unity it is
                    // Time.fixedDeltaTime, which scripts can change.
                    fixedNow += 0.02;
                    // Time.time keeps the frame's time during FixedUpdate here, while Unity
                    // reports Time.fixedTime there.
                    Time.deltaTime = 0.02f;
                    Each("FixedUpdate");
                    Physics2DWorld.Step(0.02f);
                }
            Time.deltaTime = dt;
            RunStarts();
            Animation.TickAll(dt);
            Each("Update");
            RunInvokes();
            RunCoroutines(false);
            Each("LateUpdate");
            // OnGUI is sent once per frame here, while Unity calls it several times a frame: for
            // layout, for repaint and for each input event.
            Each("OnGUI");
            RunCoroutines(true);
            DestroyPending();
            if (pendingLevel != null) { LoadPending(); DestroyPending(); }
            EndInput();
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void EndInput()
        {
            Input.down.Clear();
            foreach (KeyCode k in Input.tapped) KeyUp(k);
            Input.tapped.Clear();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.onEnableSent && !mb.destroyed) { mb.started = true; Call(mb, "Start", null); }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.onEnableSent && !mb.destroyed) Call(mb, message, null);
        }

        // Roots not kept by DontDestroyOnLoad go; the builder makes the new scene; then its behaviours
        // wake in creation order (an inactive object's wait for its activation).
        static void LoadPending()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parentT == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            building = true;
            try { scenes[name](); }
            catch (Exception e) { LogException(e, "scene " + name); }
            finally { building = false; }
            MonoBehaviour[] queue = loadQueue.ToArray();
            loadQueue.Clear();
            foreach (MonoBehaviour mb in queue)
            {
                mb.waitLoad = false;
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        // ---- lifecycle ----

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.waitLoad) loadQueue.Add(mb);
        }

        // Awake once, then OnEnable if enabled, for a behaviour on an active object.
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.waitLoad || mb.destroyed || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabledFlag && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Call(mb, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopCoroutines(mb);
                }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.enabledFlag) Disable(mb);
            else if (mb.awoken) Wake(mb);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Disable(mb);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Finish(c);
            go.destroyed = true;
            sceneObjects.Remove(go);
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
        }
        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Call(mb, "OnDestroy", null);
                behaviours.Remove(mb);
                StopCoroutines(mb);
            }
            c.destroyed = true;
        }

        // Null fields the engine's serializer would fill: public or [SerializeField], not [NonSerialized].
        internal static void SetSerializedDefaults(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(mb) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(mb, "");
                    else if (ft.IsArray) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !ft.FullName.StartsWith("System.") && !typeof(Object).IsAssignableFrom(ft)
                             && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        f.SetValue(mb, Activator.CreateInstance(ft, true));
                }
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        // The most derived declaration of that name (private or public) taking at most one argument.
        static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length <= 1);
                if (found.Length > 0) break;
            }
            return methods[(type, name)] = found;
        }

        internal static void Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, value);
        }

        // Calls the method if the behaviour has one; an exception is logged and counted, as the engine does.
        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo[] found = FindMethods(mb.GetType(), name);
            if (found.Length == 0) return null;
            MethodInfo m = Array.Find(found, x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, mb.GetType().Name + "." + name); }
            catch (ArgumentException e) { LogException(e, mb.GetType().Name + "." + name); }
            return null;
        }

        // ---- log ----

        internal static void Write(string line)
        {
            Log.Add(line);
            LogSink?.Invoke(line);
        }

        internal static void LogException(Exception e, string where)
        {
            ExceptionCount++;
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Write("exception: " + e.GetType().Name + ": " + e.Message + " in " + where + (at == "" ? "" : " (" + at + ")"));
        }
    }
}
