/*
 * Callbacks for banner ad load (with a precache flag), load failure, display and click.
 */
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
    }
}
