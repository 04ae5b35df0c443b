/*
 * The first click only shows an offer message and saves a flag; every later click shows a rewarded
 * video for 100 coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VideoADSButtonClickScript : MonoBehaviour 
{
	int trained;
	const string VIDEO_ADS_TRAINED= "VideoAdsTrained";



	void Start () 
	{
		// The flag survives restarts, so the offer message appears once per install.
		trained= PlayerPrefs.GetInt(VIDEO_ADS_TRAINED, 0);
	}

	void Update () {
	
	}

	void OnClick() 
	{
		if( trained == 0 )
		{
			trained= 1;
			PlayerPrefs.SetInt(VIDEO_ADS_TRAINED, 1);
			PlayerPrefs.Save();

			MessageWindow.GetInstance().ShowMessage( "Free Coins", "Watch a video to get 100 coins?", MessageWindow.MESSAGE_WINDOW_WATCH_VIDEO );
		}
		else
		{
			RewardAdManager.GetInstance().ShowRewardVideoForCoins(100);
		}
	}
}
