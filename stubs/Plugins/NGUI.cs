// Stand-in for the NGUI widget library (UI* widgets, UIButton, UIToggle, Localization, EventDelegate), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Left, Center, Right }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public enum Alignment { Automatic, Left, Center, Right }

    public string text = "";
    public int fontSize = 16;
    public Alignment alignment;
    public int spacingX;
    public int spacingY;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// A plain field in this stub, so setting it changes nothing drawn, while NGUI's panel alpha
    /// fades the widgets under the panel.
    /// </summary>
    public float alpha = 1f;
}

// Runs its onClick list when clicked while enabled.
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

// A click sets target active or inactive by state.
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null) target.SetActive(state);
    }
}

// A click flips value and sends functionName(value) to eventReceiver.
public class UIToggle : MonoBehaviour
{
    public bool startsActive;
    public bool value;
    public GameObject eventReceiver;
    public string functionName = "";

    void Start() { value = startsActive; }

    void OnClick()
    {
        value = !value;
        if (eventReceiver != null && functionName != "")
            eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
    }
}

public static class Localization
{
    /// <summary>
    /// A fixed pair of languages in this stub; NGUI's Localization takes its known languages from
    /// the loaded localization data.
    /// </summary>
    public static string[] knownLanguages { get { return new[] { "English", "German" }; } }
    public static string language = "English";
}

// A target behaviour and the name of one of its parameterless methods, public or private.
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return;
        }
        Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}
