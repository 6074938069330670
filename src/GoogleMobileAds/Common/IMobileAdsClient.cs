/*
 * Defines setup by app id, plus app-wide volume, mute and iOS pause-on-background settings.
 */
namespace GoogleMobileAds.Common
{
    // The mobile ads interface.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
