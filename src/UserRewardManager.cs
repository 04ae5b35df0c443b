/*
 * Keeps two one-time reward flags in PlayerPrefs as 0 or 1, saving on each write, and writes a
 * version string when Start runs. GetInstance is null until Start has run.
 */
using UnityEngine;

public class UserRewardManager : MonoBehaviour 
{
	private static UserRewardManager _instance;

	private const string FACEBOOK_LOGIN_REWARD_RECORD = "FacebookLoginRewardRecord";
	private const string REVIEW_REWARD_RECORD = "ReviewRewardRecord";
	private const string APP_VERTION_RECORD = "AppVersionRecord";
	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.SetString(APP_VERTION_RECORD,"1.0.0");
		PlayerPrefs.Save();
		_instance = this;
	}
	
	public static UserRewardManager GetInstance()
	{
		return _instance;
	}

	public bool ReviewRewarded
	{
		get
		{
			int r = PlayerPrefs.GetInt(REVIEW_REWARD_RECORD,0);
			// Only 1 counts as rewarded; a missing key reads as 0, which gives false.
			return (r==1);
		}
		set
		{
			PlayerPrefs.SetInt(REVIEW_REWARD_RECORD,value?1:0);
			PlayerPrefs.Save();
		}
	}
	

	public bool FacebookLoginRewarded
	{
		get
		{
			int r = PlayerPrefs.GetInt(FACEBOOK_LOGIN_REWARD_RECORD,0);
			return (r==1);
		}
		set
		{
			PlayerPrefs.SetInt(FACEBOOK_LOGIN_REWARD_RECORD,value?1:0);
			PlayerPrefs.Save();
		}
	}
}
