// Stand-in for the SmartIAP billing plugin: a service, not rebuilt; every purchase answers unpaid and nothing is bought.
using UnityEngine;

public class SmartIAP
{
    static readonly SmartIAP instance = new SmartIAP();
    public static SmartIAP Instance() { return instance; }

    public void Purchase(string productId) { Debug.Log("billing: purchase " + productId + " -> not paid"); }
}
