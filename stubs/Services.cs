// Stand-ins for the outside services that the game calls: GameAnalytics, the in-game log viewer
// (Reporter) and the ad services (AdManager, InterstitialAds, BannerAds, VideoRewardAds). They
// only log what they are asked, and keep it where a host can read it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();
        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Events.Add(eventName + "=" + eventValue);
            Debug.Log("[analytics] " + eventName + " " + eventValue);
        }
    }
}

/// <summary>The log viewer; counts the frames it was asked to draw.</summary>
public class Reporter : MonoBehaviour
{
    public int drawCount;
    public void OnGUIDraw() => drawCount++;
}

public class AdManager
{
    public static AdManager instance = new AdManager();
    public bool bannerShown;
    public void ShowBanner() { bannerShown = true; Debug.Log("[ads] banner shown"); }
}

public class BannerAds
{
    public void HideBannerAds() { AdManager.instance.bannerShown = false; Debug.Log("[ads] banner hidden"); }
}

public class InterstitialAds { }

/// <summary>Never has a video loaded.</summary>
public class VideoRewardAds : MonoBehaviour
{
    public bool isLoaded() => false;
    public bool DayPassed() => false;
    public void SetNewTimer() => Debug.Log("[ads] reward timer");
    public void ShowRewardVideoAd() => Debug.Log("[ads] reward video asked");
}
