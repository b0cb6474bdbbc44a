// Stand-in for the Heyzap ads SDK (Heyzap) that AdManager calls: Fetch makes an ad available; an incentivized Show
// plays it for a few simulated seconds, then reports incentivized_result_complete to the display listener;
// an interstitial Show logs.
using System;
using UnityEngine;

namespace Heyzap;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void Start(string publisherId, int options) => Debug.Log("Heyzap: started for " + publisherId);
}

public static class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    const float PlaySeconds = 3;
    static bool available;
    static AdDisplayListener listener;

    public static void Fetch() => available = true;

    public static bool IsAvailable() => available;

    public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

    public static void Show()
    {
        if (!available)
        {
            Debug.Log("Heyzap: no incentivized ad fetched");
            return;
        }
        available = false;
        Debug.Log("Heyzap: incentivized ad playing");
        float left = PlaySeconds;
        Action tick = null;
        tick = () =>
        {
            left -= Time.deltaTime;
            if (left > 0)
            {
                return;
            }
            Host.Tick -= tick;
            Debug.Log("Heyzap: incentivized ad watched to the end");
            listener?.Invoke("incentivized_result_complete", "default");
        };
        Host.Tick += tick;
    }
}

public static class HZInterstitialAd
{
    public static void Show() => Debug.Log("Heyzap: interstitial ad shown");
}
