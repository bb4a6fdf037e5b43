// Stand-in for the AdMob ads plugin (AdmobAd): a service, not rebuilt; it logs each request and shows nothing.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { Universal_SmartBanner }
    public enum AdLayout { Top_Right }

    static readonly AdmobAd instance = new AdmobAd();
    public static AdmobAd Instance() { return instance; }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool hide) { Debug.Log("ads: admob banner requested (" + type + ", " + layout + ")"); }
    public void HideBannerAd() { Debug.Log("ads: admob banner hidden"); }
    public void LoadInterstitialAd(bool show = false) { Debug.Log("ads: admob interstitial requested"); }
}
