/*
 * Lives across scenes and keeps the reward video loaded. A watched video pays the gift:
 * GameManager adds the reward and hides the gift button.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdvertisementManager : MonoBehaviour
{
	#region SINGLETON
	public static AdvertisementManager instance = null;
	#endregion

	#region MY_VARIABLE

	// Public Variable
	[HideInInspector]
	public RewardBasedVideoAd rewardBasedVideoAd;

	// SerializeField Variable
	[SerializeField]
	private string rewardAdUnitId;
	#endregion

	#region MY_METHOD

	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		rewardBasedVideoAd = RewardBasedVideoAd.Instance;
		RequestRewardBasedVideo();
	}

	private void OnEnable()
	{
		RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
	}

	private void OnDisable()
	{
		RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
	}

	private void RequestRewardBasedVideo()
	{
		rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), rewardAdUnitId);
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		GameManager.Instance.ShowReward();
		GameManager.Instance.HideEffectGift();
		RequestRewardBasedVideo();
	}
	#endregion
}
