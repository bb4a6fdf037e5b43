// Stand-in for the Chartboost ads plugin (ChartboostAd): a service, not rebuilt; it logs each request and shows nothing.
using UnityEngine;

public class ChartboostAd
{
    static readonly ChartboostAd instance = new ChartboostAd();
    public static ChartboostAd Instance() { return instance; }

    public void LoadInterstitialAd(bool show = false) { Debug.Log("ads: chartboost interstitial requested"); }
    public void LoadMoreAppsAd(bool show) { Debug.Log("ads: chartboost more apps requested"); }
}
