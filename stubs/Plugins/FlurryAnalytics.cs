// Stand-in for the Flurry analytics plugin (FlurryAnalytics): a service, not rebuilt; it logs each event and sends nothing.
using UnityEngine;

public class FlurryAnalytics
{
    static readonly FlurryAnalytics instance = new FlurryAnalytics();
    public static FlurryAnalytics Instance() { return instance; }

    public void LogEvent(string name) { Debug.Log("analytics: " + name); }
    public void LogPageview() { Debug.Log("analytics: pageview"); }
}
