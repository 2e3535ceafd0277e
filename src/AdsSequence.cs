using EasyMobile;
using UnityEngine;

/// <summary>
/// Shows the game's ads through Easy Mobile. The number each caller passes is its place in the
/// game: 0 level start or end, 1 menu, 2 restart, 3 elsewhere.
/// </summary>
public class AdsSequence : MonoBehaviour
{
    public static AdsSequence instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitialAds(int place)
    {
        if (Advertising.IsInterstitialAdReady())
            Advertising.ShowInterstitialAd();
    }

    /// <summary>
    /// Returns whether a rewarded ad was shown; the reward itself comes with
    /// Advertising.RewardedAdCompleted.
    /// </summary>
    public bool ShowRewardedAds(int place)
    {
        if (!Advertising.IsRewardedAdReady())
            return false;
        Advertising.ShowRewardedAd();
        return true;
    }
}
