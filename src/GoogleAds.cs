/*
 * Sets up the mobile ads library in Awake and keeps one rewarded video and one interstitial in
 * static fields for other scripts. Each ad is requested again after it closes. A reward adds its
 * amount to HackCoins and refreshes the store balance, and video load or open events refresh the
 * store price colours.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GoogleAds : MonoBehaviour
{

    static RewardBasedVideoAd rewardBasedVideo;
    static InterstitialAd interstitial;

    string appID = "YOUR_ADMOB_APP_ID";
    string videoAdID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
    string imageAdID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    /// <summary>
    /// Reads the static video assigned in Awake, so an instance of this component must have awoken
    /// first.
    /// </summary>
    public static bool isVideoLoaded
    {
        get
        {
            return rewardBasedVideo.IsLoaded();
        }
    }

    void Awake()
    {
        MobileAds.Initialize(appID);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += (object sender, Reward args) =>
        {
            HackCoins.Add((int)args.Amount);
            StoreController.UpdateBalance();
            
        };
        rewardBasedVideo.OnAdClosed += (a, b) => RequestVideo();
        rewardBasedVideo.OnAdLoaded += (a, b) => StoreItem.UpdatePriceColor();
        rewardBasedVideo.OnAdOpening += (a, b) => StoreItem.UpdatePriceColor();
        RequestVideo();
        RequestAd();
    }

    void RequestVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, videoAdID);

    }

    void RequestAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        interstitial = new InterstitialAd(imageAdID);
        interstitial.LoadAd(request);
        // Each request makes a new interstitial, so each one gets its own close handler to load
        // the next.
        interstitial.OnAdClosed += (a, b) => RequestAd();
    }

    public static void ShowAd()
    {
        if (StoreController.ShowAds)
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
    }

    public static void SetVideoAdEntry(Button AdBtn, Image AdBtnColor)
    {
        AdBtn.onClick.AddListener(() =>
        {
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
            }
        });
    }
}
