// Stand-in for Easy Mobile's advertising (EasyMobile). There is no ad network here: every ad is
// ready, and one that is shown plays as watched to its end and raises its completed event one
// frame later, in the order shown.
using System;
using UnityEngine;

namespace EasyMobile
{
    public enum InterstitialAdNetwork { None }
    public enum RewardedAdNetwork { None }

    public class AdLocation
    {
        public static readonly AdLocation Default = new AdLocation();
    }

    public static class Advertising
    {
        public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;

        public static bool IsInterstitialAdReady() => true;
        public static bool IsRewardedAdReady() => true;

        public static void ShowInterstitialAd()
        {
            Debug.Log("Ad: interstitial");
            Engine.NextFrame(() => InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdLocation.Default));
        }

        public static void ShowRewardedAd()
        {
            Debug.Log("Ad: rewarded video");
            Engine.NextFrame(() => RewardedAdCompleted?.Invoke(RewardedAdNetwork.None, AdLocation.Default));
        }
    }
}
