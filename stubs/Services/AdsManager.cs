// Stand-in for the ad service: no ad is shown. An interstitial closes at once and, when exitAds is
// set, quits the application; a rewarded video reports success.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;
	public bool exitAds;

	void Awake() {
		Instance = this;
	}

	public void ShowInterstitial() {
		Debug.Log("Ads: interstitial closed");
		if (exitAds) Application.Quit();
	}

	public void ShowRewardedVideo(Action onSuccess) {
		Debug.Log("Ads: rewarded video watched");
		onSuccess();
	}
}
