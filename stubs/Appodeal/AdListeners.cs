// Stand-in for the Appodeal Unity SDK's listener interfaces that src lacks
// (IInterstitialAdListener, IRewardedVideoAdListener), with the callbacks ManagerAds implements.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}
