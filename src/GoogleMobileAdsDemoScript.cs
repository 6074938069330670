using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads a rewarded video when it starts and again after each close; watching one to its end
/// unlocks the new characters.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        rewardBasedVideo = new RewardBasedVideoAd();
        rewardBasedVideo.OnAdLoaded += (sender, args) => Debug.Log("Rewarded video loaded");
        rewardBasedVideo.OnAdFailedToLoad += (sender, args) => Debug.Log("Rewarded video failed to load: " + args.Message);
        rewardBasedVideo.OnAdRewarded += (sender, reward) => GameManager.Instance.UnlockCharacters();
        rewardBasedVideo.OnAdClosed += (sender, args) => RequestRewardBasedVideo();
        RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest(), adUnitId);
    }

    public void UserOptToWatchAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            GameManager.Instance.TriggerToast();
            RequestRewardBasedVideo();
        }
    }
}
