// Stand-ins for the ad services (Unity Ads, Chartboost, AdMob): not rebuilt. Each sets its static in
// Awake and logs that no ad is shown; a rewarded ad grants nothing.
using UnityEngine;

public class Unity_Ads_Manager : MonoBehaviour
{
	public static Unity_Ads_Manager instance;

	void Awake() {
		instance = this;
	}

	public void UnityRewardAdCall(int rewardId) {
		Debug.Log("No ad is shown: rewarded video " + rewardId + ", nothing granted.");
	}

	public void SkipableVideo() {
		Debug.Log("No ad is shown: skippable video.");
	}
}

public class chart_Ads : MonoBehaviour
{
	public static chart_Ads Instance;

	void Awake() {
		Instance = this;
	}

	public void ShowAds() {
		Debug.Log("No ad is shown: interstitial.");
	}
}

public class adMobManager : MonoBehaviour
{
	public static adMobManager myAdmobInstance;

	void Awake() {
		myAdmobInstance = this;
	}

	public void ShowInterAdPlay() {
		Debug.Log("No ad is shown: play interstitial.");
	}
}
