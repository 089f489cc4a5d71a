// The project's ad wrapper, on the object tagged "Ads". The ad networks behind it (banners, full-screen
// and rewarded video) are not rebuilt here: a banner's state and a full-screen ad are printed, and a
// rewarded ad counts as watched.
using UnityEngine;

public class MyAdsManager : MonoBehaviour {
	public static bool useAds = true;

	public enum SceneType { menu, singleplayer, pause }

	public void ShowGoogleBanner () {
		print("Banner shown");
	}

	public void HideGoogleBanner () {
		print("Banner hidden");
	}

	public void SetCenterGoogleBanner () {
		print("Banner at the center");
	}

	public void SetLeftGoogleBanner () {
		print("Banner at the left");
	}

	public void ShowFullScreen (SceneType type) {
		print("Full-screen ad (" + type + ")");
		GoogleAnalyticsMine.ShowFullScreenAd(type.ToString());
	}

	/// <summary>Sends RewardCallback(reward) to the receiver once the ad is watched.</summary>
	public void ShowRewardedUnityAd (GameObject receiver) {
		int reward = 400;
		print("Rewarded ad watched");
		GoogleAnalyticsMine.UnityAdRewarded(reward);
		receiver.SendMessage("RewardCallback", reward);
	}
}
