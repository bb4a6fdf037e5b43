// Stand-in for the iTween tweening library (Hash, Init, Stop, ValueTo), written from its caller in src/ (SubMenu).
using System;
using System.Collections;
using UnityEngine;

// One running ValueTo tween, added to the tweened object; it runs in Update on scaled time.
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }   // every curve runs linear here

    Hashtable args;
    float from, to, time, elapsed;
    bool stopped;

    public static Hashtable Hash(params object[] keysAndValues)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2) h[keysAndValues[i]] = keysAndValues[i + 1];
        return h;
    }

    public static void Init(GameObject target) { }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.stopped = true;
            Destroy(t);
        }
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        t.from = Convert.ToSingle(t.args["from"]);
        t.to = Convert.ToSingle(t.args["to"]);
        t.time = t.args.ContainsKey("time") ? Convert.ToSingle(t.args["time"]) : 1f;
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Send("onupdate", from + (to - from) * p);
        if (p < 1f) return;
        stopped = true;
        Destroy(this);
        Send("oncomplete", args["oncompleteparams"]);
    }

    // Sends the method named under key to the key's target (or this object).
    void Send(string key, object value)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
        receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
