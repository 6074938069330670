/*
 * Defines a loader contract: LoadAd takes a request, and it exposes events for a load failure and
 * for a loaded custom native template.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // The AdLoader interface.
    public interface IAdLoaderClient
    {
        event System.EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event System.EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }
}
