// Stand-in for the Heyzap ad service: interstitials once started, rewarded videos fetched and
// used up, banners; every ad shown prints what the phone would show.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        /// <summary>
        /// The publisher ID and options are ignored; any call marks the service started.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            started = true;
            Console.WriteLine("[ads] Heyzap started");
        }
    }

    public class HZShowOptions
    {
        public string Tag;
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

        public static bool isAvailable() { return HeyzapAds.started; }

        /// <summary>
        /// The ad opens and closes within this call, so the listener gets show and then hide before
        /// it returns, where a real ad would close only when the player dismisses it.
        /// </summary>
        public static void ShowWithOptions(HZShowOptions options)
        {
            Console.WriteLine("[ads] interstitial ad (" + options.Tag + ")");
            listener?.Invoke("show", options.Tag);
            listener?.Invoke("hide", options.Tag);
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool fetched;

        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

        public static bool IsAvailable() { return fetched; }

        public static void Fetch() { fetched = HeyzapAds.started; }

        /// <summary>
        /// Nothing happens unless Fetch ran after Start, and every video counts as watched to the
        /// end.
        /// </summary>
        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            Console.WriteLine("[ads] rewarded video ad, watched to the end");
            listener?.Invoke("show", "");
            listener?.Invoke("incentivized_result_complete", "");
            listener?.Invoke("hide", "");
        }
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

        public static void ShowWithOptions(HZBannerShowOptions options) { Console.WriteLine("[ads] banner shown at the " + options.Position); }

        public static void Hide() { Console.WriteLine("[ads] banner hidden"); }

        public static void Destroy() { Console.WriteLine("[ads] banner destroyed"); }
    }
}
