// Stand-in for the Appodeal Unity SDK: AppodealAds.Unity.Api.Appodeal (ad type constants,
// initialize, cache, isLoaded, show, hide, the set*Callbacks methods). Ads load at once when
// initialized. Banner and interstitial keep a shown flag and print "Ads show <TYPE>"; a rewarded
// video plays as on a phone over the next frames: the app pauses, the video is shown, reports it
// finished and closed, and the app resumes.
using System;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int NONE = 0;
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;

        private const int AnyBanner = BANNER | BANNER_BOTTOM | BANNER_TOP;

        private static bool _initialized;
        private static int _adTypes;
        private static IBannerAdListener _bannerListener;
        private static IInterstitialAdListener _interstitialListener;
        private static IRewardedVideoAdListener _rewardedListener;

        /// <summary>Whether a banner is on screen (stand-in state).</summary>
        public static bool BannerShown { get; private set; }

        /// <summary>Whether an interstitial is on screen (stand-in state).</summary>
        public static bool InterstitialShown { get; private set; }

        /// <summary>
        /// The body is empty in this stub, while the SDK call turns off its location permission
        /// check.
        /// </summary>
        public static void disableLocationPermissionCheck()
        {
        }

        /// <summary>
        /// The app key is ignored here, and nothing is fetched, while the SDK uses the key to start
        /// loading ads of these types.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            _initialized = true;
            _adTypes |= adTypes;
        }

        /// <summary>
        /// The body is empty in this stub, unlike the SDK, which starts loading ads of these types;
        /// isLoaded needs no caching here.
        /// </summary>
        public static void cache(int adTypes)
        {
        }

        /// <summary>
        /// Any type passed to initialize counts as loaded at once, while the SDK reports true only
        /// after an ad has arrived.
        /// </summary>
        public static bool isLoaded(int adTypes)
        {
            return _initialized && (_adTypes & adTypes) != 0;
        }

        public static void setBannerCallbacks(IBannerAdListener listener)
        {
            _bannerListener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            _interstitialListener = listener;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedListener = listener;
        }

        public static bool show(int adTypes)
        {
            if (!_initialized)
                return false;
            if (adTypes == REWARDED_VIDEO)
                return ShowRewardedVideo();
            if ((adTypes & AnyBanner) != 0)
            {
                BannerShown = true;
                Console.WriteLine("Ads show " + Name(adTypes));
                IBannerAdListener l = _bannerListener;
                if (l != null)
                    EngineLoop.After(1, delegate { l.onBannerShown(); });
                return true;
            }
            if ((adTypes & INTERSTITIAL) != 0)
            {
                InterstitialShown = true;
                Console.WriteLine("Ads show " + Name(adTypes));
                IInterstitialAdListener l = _interstitialListener;
                EngineLoop.After(1, delegate
                {
                    if (l != null)
                        l.onInterstitialShown();
                });
                EngineLoop.After(2, delegate
                {
                    InterstitialShown = false;
                    if (l != null)
                        l.onInterstitialClosed();
                });
                return true;
            }
            return false;
        }

        public static void hide(int adTypes)
        {
            if ((adTypes & AnyBanner) != 0 && BannerShown)
            {
                BannerShown = false;
                Console.WriteLine("Ads hide " + Name(adTypes));
            }
        }

        private static bool ShowRewardedVideo()
        {
            Console.WriteLine("Ads show REWARDED_VIDEO");
            IRewardedVideoAdListener l = _rewardedListener;
            EngineLoop.After(1, delegate
            {
                EngineLoop.SendApplicationPause(true);
                if (l != null)
                    l.onRewardedVideoShown();
            });
            EngineLoop.After(2, delegate
            {
                if (l != null)
                    l.onRewardedVideoFinished(1, "reward");
            });
            EngineLoop.After(3, delegate
            {
                if (l != null)
                    l.onRewardedVideoClosed(true);
            });
            EngineLoop.After(4, delegate
            {
                EngineLoop.SendApplicationPause(false);
            });
            return true;
        }

        private static string Name(int adTypes)
        {
            switch (adTypes)
            {
                case INTERSTITIAL: return "INTERSTITIAL";
                case BANNER: return "BANNER";
                case BANNER_BOTTOM: return "BANNER_BOTTOM";
                case BANNER_TOP: return "BANNER_TOP";
                case REWARDED_VIDEO: return "REWARDED_VIDEO";
            }
            return adTypes.ToString();
        }
    }
}
