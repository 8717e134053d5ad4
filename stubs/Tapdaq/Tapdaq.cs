// Stand-in for the Tapdaq ad service: a frame after its first subscriber joins, it tells its
// subscribers once that a portrait interstitial is available.
using System;
using UnityEngine;

public static class Tapdaq
{
    static Action<string> available;
    static bool announced;

    public static event Action didCloseInterstitial;

    public static event Action<string> hasInterstitialsAvailableForOrientation
    {
        add
        {
            available += value;
            if (announced) return;
            announced = true;
            EngineLoop.Later(0f, () => available?.Invoke("0"));
        }
        remove { available -= value; }
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine("[ads] Tapdaq interstitial ad");
        didCloseInterstitial?.Invoke();
    }
}
