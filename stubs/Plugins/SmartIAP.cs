// Stand-in for the SmartIAP billing plugin: a service, not rebuilt. Every purchase answers unpaid and nothing is bought,
// unless a test's own call has set paid: then a paid "adfree" is answered as the plugin does, with RemoveAds sent to 000_GameManager.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class SmartIAP
{
    static readonly SmartIAP instance = new SmartIAP();
    public static SmartIAP Instance() { return instance; }

    internal bool paid;

    public void Purchase(string productId)
    {
        Debug.Log("billing: purchase " + productId + (paid ? " -> paid" : " -> not paid"));
        if (!paid || productId != "adfree") return;
        GameObject listener = GameObject.Find("000_GameManager");
        if (listener != null) listener.SendMessage("RemoveAds");
    }
}
