// The player's typed input: taps, keys, time, physics carrying a body, focus, the screen as text, the editor's inspector and play switch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // One typed command; returns what it prints.
    public static string Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty
        // pieces, so "click   Panel/Ok" gives the tokens ["click", "Panel/Ok"] and a run of spaces
        // inside an object name becomes one space.
        string[] t = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (t.Length == 0 || t[0].StartsWith("#")) return "";
        // path(from, tail) joins the tokens from index from, leaving off tail tokens at the end,
        // so an object path may contain spaces. For "drag Panel/Ok Button 5 -3", path(1, 2) joins
        // t[1] and t[2] into "Panel/Ok Button".
        Func<int, int, string> path = (from, tail) => string.Join(" ", t, from, t.Length - from - tail);
        // num counts from the end: num(1) is the last token and num(2) the one before it, so in
        // the drag example dx is 5 and dy is -3.
        Func<int, float> num = i => float.Parse(t[t.Length - i], Inv);
        try
        {
            // Too few tokens throws IndexOutOfRangeException from t[...] or
            // ArgumentOutOfRangeException from a negative count in string.Join; the catch below
            // turns both into "missing argument".
            switch (t[0])
            {
                case "click": Click(path(1, 0)); break;
                case "press": Press(path(1, 0)); break;
                case "release": Release(path(1, 0)); break;
                case "drag": Drag(path(1, 2), num(2), num(1)); break;
                case "key": Key(t[1], t.Length > 2 ? t[2] : null); break;
                case "wait": Wait(float.Parse(t[1], Inv)); break;
                case "move": Move(path(1, 2), num(2), num(1)); break;
                case "push": Push(path(1, 2), num(2), num(1)); break;
                case "focus": Focus(bool.Parse(t[1])); break;
                case "show": return Show(t.Length > 1 ? path(1, 0) : null);
                case "set":
                    // The member token is the first one from index 2 on that contains a dot and
                    // does not start with a digit or '-', so a value such as 2.5 or -1.5 is never
                    // taken for it. For "set Level/Car CCTruck.speed 2.5", f is 2, the path is
                    // "Level/Car" and the value is "2.5". With no such token f is -1, and
                    // string.Join's negative count becomes "missing argument".
                    int f = Array.FindIndex(t, 2, s => s.Contains('.') && !char.IsDigit(s[0]) && s[0] != '-');
                    Set(string.Join(" ", t, 1, f - 1), t[f], string.Join(" ", t, f + 1, t.Length - f - 1));
                    break;
                case "mode": Mode(t[1]); break;
                default: return "unknown command: " + t[0] + " (click, press, release, drag, key, wait, move, push, focus, show, set, mode, quit)";
            }
        }
        catch (Exception e)
        {
            // Every failure prints one line starting with "? ", for example "? no active object
            // 'X'" from Need, or the parser's message for a number that doesn't parse.
            return "? " + (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException ? "missing argument" : e.Message);
        }
        return "";
    }

    /// <summary>
    /// GameObject.Find returns only active objects and accepts a slash-separated hierarchy path.
    /// The ArgumentException is what Run prints.
    /// </summary>
    static GameObject Need(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object '" + path + "'");
        return go;
    }

    public static void Click(string path)
    {
        // An object without a UIButton is always sent the three messages. One with a disabled
        // UIButton gets none, but EngineHost.Frame is still called.
        GameObject go = Need(path);
        UIButton button = go.GetComponent<UIButton>();
        if (button == null || button.isEnabled)   // a disabled button's collider is off: the tap reaches nothing
        {
            // The order is press down, press up, then click. DontRequireReceiver means an object
            // that handles none of them raises no error.
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        EngineHost.Frame();
    }

    /// <summary>
    /// Press and Release split a click so that a hold can last across wait commands.
    /// </summary>
    public static void Press(string path) { Need(path).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); EngineHost.Frame(); }

    public static void Release(string path) { Need(path).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); EngineHost.Frame(); }

    public static void Drag(string path, float dx, float dy)
    {
        Need(path).SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame();
    }

    // null: down for one frame; "down"/"up": hold / let go.
    public static void Key(string name, string mode = null)
    {
        // The key name is matched case-insensitively, so "space" and "Space" both parse. An
        // unknown name throws, and Run prints the error.
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        if (mode == null) EngineHost.TapKey(key);
        else if (mode == "down") EngineHost.KeyDown(key);
        else if (mode == "up") EngineHost.KeyUp(key);
        else throw new ArgumentException("key NAME [down|up]");
        EngineHost.Frame();
    }

    public static void Wait(float seconds) { EngineHost.Run(seconds); }

    public static void Move(string path, float x, float y)
    {
        // Only x and y change, and z is kept. Move and Push don't call EngineHost.Frame, so their
        // effect shows only when a later command advances time.
        Transform t = Need(path).transform;
        t.position = new Vector3(x, y, t.position.z);
    }

    public static void Push(string path, float vx, float vy)
    {
        Rigidbody2D body = Need(path).GetComponent<Rigidbody2D>();
        if (body == null) throw new ArgumentException("'" + path + "' has no Rigidbody2D");
        // Replaces the body's velocity rather than adding to it.
        body.velocity = new Vector2(vx, vy);
    }

    // OnApplicationFocus to every active behaviour that has it, then one frame.
    public static void Focus(bool focus)
    {
        // SendMessage reaches every behaviour on a GameObject. Recording each object here means an
        // object with several behaviours that declare OnApplicationFocus is still sent the message
        // only once.
        var sent = new HashSet<GameObject>();
        foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            if (mb.GetType().GetMethod("OnApplicationFocus", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null && sent.Add(mb.gameObject))
                mb.gameObject.SendMessage("OnApplicationFocus", focus, SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame();
    }

    // No path: the active objects as a tree with what is visible. A path: every public field of its components.
    public static string Show(string path = null)
    {
        var sb = new StringBuilder();
        if (path == null)
        {
            // The tree view starts with the current language line, then one tree for each root
            // object.
            sb.Append("language: ").Append(Localization.language).Append('\n');
            // Only roots (parent null) start a tree, and Tree recurses into the children, so no
            // object is printed twice.
            foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
                if (t.parent == null) Tree(sb, t, 0);
            // TrimEnd removes the newline left after the last object.
            return sb.ToString().TrimEnd();
        }
        GameObject go = Need(path);
        sb.Append(path);
        foreach (Component c in go.GetComponents<Component>())
        {
            sb.Append("\n  ").Append(c.GetType().Name);
            // A Transform is shown as world position, Euler rotation and local scale, not through
            // reflection.
            if (c is Transform tr)
            {
                sb.Append(" position=").Append(Format(tr.position)).Append(" rotation=").Append(Format(tr.eulerAngles)).Append(" scale=").Append(Format(tr.localScale));
                continue;
            }
            // Walks from the component's own type up through its base classes and stops at Unity's
            // base types, so their members are not listed. DeclaredOnly keeps an inherited member
            // from repeating at each level. For B : A : MonoBehaviour, B's members print first,
            // then A's.
            for (Type ty = c.GetType(); ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
            {
                const BindingFlags pub = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in ty.GetFields(pub)) sb.Append("\n    ").Append(f.Name).Append(" = ").Append(Format(f.GetValue(c)));
                foreach (PropertyInfo p in ty.GetProperties(pub))
                {
                    if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
                    object v;
                    // A getter that throws is skipped, so one bad property doesn't abort the whole
                    // listing.
                    try { v = p.GetValue(c); } catch (Exception) { continue; }
                    sb.Append("\n    ").Append(p.Name).Append(" = ").Append(Format(v));
                }
            }
        }
        return sb.ToString();
    }

    static void Tree(StringBuilder sb, Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // An inactive object hides its whole subtree, including children that are active
        // themselves.
        if (!go.activeSelf) return;
        sb.Append(' ', depth * 2).Append(go.name);
        // Several annotations can apply to one object, in component order. For example, a UISprite
        // with alpha 0.5 prints "Name [sprite] alpha=0.5".
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is UILabel label) sb.Append(" \"").Append(label.text).Append('"');
            if (c is UISprite sprite) sb.Append(" [").Append(sprite.spriteName).Append(']');
            if (c is tk2dBaseSprite tk) sb.Append(" [").Append(tk.spriteName).Append(']');
            if (c is UITexture tex) sb.Append(tex.mainTexture == null ? " (no image)" : " (image)");
            if (c is UIWidget w && w.alpha < 1) sb.Append(" alpha=").Append(Format(w.alpha));
            if (c is UIPanel panel && panel.alpha < 1) sb.Append(" alpha=").Append(Format(panel.alpha));
            if (c is UIButton button && !button.isEnabled) sb.Append(" (disabled)");
            if (c is UIToggle toggle && toggle.value) sb.Append(" (checked)");
            if (c is Rigidbody2D) sb.Append(" at ").Append(Format((Vector2)t.position));
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Tree(sb, t.GetChild(i), depth + 1);
    }

    static string Format(object v)
    {
        // The order of checks matters. Mesh is tested before Object because it is one, and string
        // before IEnumerable so that "abc" doesn't print as [a, b, c].
        if (v is Mesh m) return m.vertices.Length + " vertices, " + m.triangles.Length / 3 + " triangles";
        // Unity's bool conversion is false for destroyed objects as well as null ones, so those
        // print "null". An unnamed object prints only "(Type)".
        if (v is Object o) return o ? (o.name == "" ? "" : o.name + " ") + "(" + o.GetType().Name + ")" : "null";
        if (v == null) return "null";
        if (v is string s) return "\"" + s + "\"";
        // "0.###" keeps at most three decimals: 1.23456 gives "1.235" and 2 gives "2".
        if (v is float f) return f.ToString("0.###", Inv);
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        Type ty = v.GetType();
        // If the text equals the type's full name, the type has no ToString of its own, so its
        // public fields and non-indexed properties are listed recursively as {Name=value, ...}.
        string text = v is IFormattable fm ? fm.ToString(null, Inv) : v.ToString();
        if (text != ty.FullName) return text;   // a plain class or struct (no text of its own): its fields
        return "{" + string.Join(", ", ty.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Format(f.GetValue(v)))
            .Concat(ty.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Format(p.GetValue(v))))) + "}";
    }

    // The inspector: Component.field VALUE (bool, int, float, string or enum; null clears a reference).
    public static void Set(string path, string componentField, string value)
    {
        // cf[0] is the component's short type name, matched exactly and case-sensitively, and
        // cf[1] is the member. A missing part becomes "missing argument".
        string[] cf = componentField.Split('.');
        Component c = Need(path).GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == cf[0]);
        if (c == null) throw new ArgumentException("'" + path + "' has no " + cf[0]);
        // Private fields are found only when declared on the component's own class, because
        // GetField does not return a base class's private instance fields.
        FieldInfo f = c.GetType().GetField(cf[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
        // The property lookup is public only and runs only when no field matched.
        PropertyInfo p = f == null ? c.GetType().GetProperty(cf[1]) : null;
        Type ty = f?.FieldType ?? p?.PropertyType ?? throw new ArgumentException(cf[0] + " has no field " + cf[1]);
        // "null" clears only reference types. Enums parse by name, ignoring case. Strings are
        // taken as typed, with spaces collapsed by the tokenizer. Anything else goes through
        // Convert.ChangeType with the invariant culture, so "true", "3" and "2.5" fit bool, int
        // and float.
        object v = value == "null" && !ty.IsValueType ? null : ty.IsEnum ? Enum.Parse(ty, value, true) : ty == typeof(string) ? value : Convert.ChangeType(value, ty, Inv);
        if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
    }

    public static void Mode(string editOrPlay)
    {
        // Any word other than edit or play throws before the flag changes.
        if (editOrPlay != "edit" && editOrPlay != "play") throw new ArgumentException("mode edit|play");
        Application.isPlaying = editOrPlay == "play";
    }
}
