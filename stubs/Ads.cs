// Stand-ins for the ad and analytics services the scripts call (Unity Ads, Chartboost, and the GSSdk
// banner and analytics kit). They are not rebuilt: no ad is ever ready, and each request is only
// written to the engine's log.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported => true;
        public static void Initialize(string appId) { }
        public static bool isReady() => false;
        public static void Show() { }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }
    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Engine.Log("ad: interstitial");
    }
}

public class GSSdk
{
    public static readonly GSSdk Instance = new GSSdk();
    public void ShowBanner() => Engine.Log("ad: banner shown");
    public void HideBanner() => Engine.Log("ad: banner hidden");
    public void ShowSequence(int index) => Engine.Log("ad: sequence " + index);
    public void LogScreen(string screen) => Engine.Log("analytics: screen " + screen);
}
