/*
 * Shows a rewarded video from Unity Ads, or from AdMob when Unity Ads has none ready, and grants
 * coins, a life message, or a resume with extra time once the video finishes. The reward type and
 * amount are stored before showing, because they are read only when the completion callback fires.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class RewardAdManager : MonoBehaviour
{
	static RewardAdManager _instance;

	public const int REWARD_AD_TYPE_NONE= 0;
	public const int REWARD_AD_TYPE_UNITY= 1;
	public const int REWARD_AD_TYPE_ADMOB= 2;
	public const int REWARD_AD_TYPE_CHARTBOOST= 3;
	public const int REWARD_AD_TYPE_FACEBOOK= 4;

	public const int REWARD_PURPOSE_COINS= 1;
	public const int REWARD_PURPOSE_LIFE= 2;
	public const int REWARD_PURPOSE_PLAYON= 3;

	/// <summary>
	/// Reward kind and amount for the video being shown. With the starting purpose of 0, no reward
	/// branch matches.
	/// </summary>
	int _rewardPurpose;
	int _rewardNumber;




	void Start ()
	{
		_instance= this;
		// The AdMob reward event is hooked once here; Unity Ads reports its result through the
		// callback passed to each Show call.
		RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;

	}

	public static RewardAdManager GetInstance()
	{
		return _instance;
	}





	/// <summary>
	/// Checks Unity Ads first and then AdMob. When neither is ready it asks for an AdMob load and
	/// returns false, so a later call may return true.
	/// </summary>
	public bool IsRewardVideoReady()
	{
		if( Advertisement.IsReady("rewardedVideo") ) 
			return true;
		
		if( RewardBasedVideoAd.Instance.IsLoaded() )
			return true;

		AdBannerManager.GetInstance().RequestAdmobRewardVideo();
		return false;
	}





	public void ShowRewardVideoForCoins( int coinsNum )
	{
		// Each Show method overwrites the stored purpose and number, so a second request before
		// the reward arrives replaces the first.
		_rewardPurpose= REWARD_PURPOSE_COINS;
		_rewardNumber= coinsNum;
		
		ShowRewardVideo();
	}

	public void ShowRewardVideoForLife( int lifeNumber )
	{
		_rewardPurpose= REWARD_PURPOSE_LIFE;
		_rewardNumber= lifeNumber;
		
		ShowRewardVideo();
	}

	public void ShowRewardVideoForPlayOn( int moveNumber )
	{
		_rewardPurpose= REWARD_PURPOSE_PLAYON;
		_rewardNumber= moveNumber;
		
		ShowRewardVideo();
	}

	/// <summary>
	/// Does nothing when no video is ready, and no reward is granted in that case.
	/// </summary>
	void ShowRewardVideo()
	{
		if( Advertisement.IsReady("rewardedVideo") ) 
		{
			ShowOptions opt= new ShowOptions{ resultCallback= HandleUnityVideoShowResult };
			Advertisement.Show("rewardedVideo", opt);
		}
		else if( RewardBasedVideoAd.Instance.IsLoaded() )
		{
			RewardBasedVideoAd.Instance.Show();
		}
	}



	/// <summary>
	/// The type and amount in the AdMob reward are ignored and the stored values are used. The next
	/// AdMob video is requested right after the reward is granted.
	/// </summary>
	public void HandleRewardBasedVideoRewarded( object sender, Reward args )
	{
		HandleRewardVideoComplete();
		
		AdBannerManager.GetInstance().RequestAdmobRewardVideo();
	}

	/// <summary>
	/// Only a finished Unity video grants the reward; skipped or failed ones grant nothing.
	/// </summary>
	private void HandleUnityVideoShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			HandleRewardVideoComplete();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}





	void HandleRewardVideoComplete()
	{
		switch( _rewardPurpose )
		{
		case REWARD_PURPOSE_COINS:
			UserManager.GetInstance().AddCorns( _rewardNumber );
			MessageWindow.GetInstance().ShowWarning( _rewardNumber + " coins rewarded!" );
			break;
		case REWARD_PURPOSE_LIFE:
			MessageWindow.GetInstance().ShowWarning( _rewardNumber + " life added!" );
			break;
		// Play-on resumes the game and always adds 60 time units, whatever number was stored.
		case REWARD_PURPOSE_PLAYON:
			//add time
			MusicManager.GetInstance().PlaySE( MusicManager.SE_CLIP_USE_CORNS, 100, 2 );
			GameEngine.GetInstance().GameResume();
			GameEngine.GetInstance().AddTime( 60 );
			break;
		}
	}




	void Update ()
	{
	
	}
}
