// Stand-in for the ad service: no ad is shown; each call logs what would be, and no reward callback runs.
using System;
using UnityEngine;

public class AdsHelper
{
	static AdsHelper instance = null;

	public static AdsHelper Instance => instance ??= new AdsHelper();

	public void RemoveBannerAd() => Debug.Log("Ads: banner ad removed");
	public void ShowInterstitial() => Debug.Log("Ads: interstitial ad would be shown");
	public void ShowRewardedVideo(Action onReward, bool flag) => Debug.Log("Ads: rewarded video would be shown");
}
