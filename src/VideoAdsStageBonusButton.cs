/*
 * Lets the player watch a video once per game to resume with extra time; when no video is ready,
 * or the bonus is already used, the button is grayed and ignores input.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdsStageBonusButton : MonoBehaviour 
{
	public UISprite buttonSprite;
	public UISprite adsIconSprite;
	public UILabel buttonLabelSprite;


	bool _enabled;
	// Use this for initialization
	void Start () 
	{
		// The button state is decided only here, from whether a video is ready now and whether the
		// bonus was already used.
		if( RewardAdManager.GetInstance().IsRewardVideoReady() )
		{
			if( GameEngine.GetInstance().VideoAdsBonusFlag )
			{
				_enabled= false;

				buttonSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
				adsIconSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
				buttonLabelSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
			}
			else
			{
				_enabled= true;
			}
		}
		else
		{
			_enabled= false;
			buttonSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
			adsIconSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
			buttonLabelSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick()
	{
		// The bonus is taken once a game, however often the button is tapped.
		if( !_enabled || GameEngine.GetInstance().VideoAdsBonusFlag )
			return;

		RewardAdManager.GetInstance().ShowRewardVideoForPlayOn( 60 );

		// The flag is set as soon as the video is requested, whether or not the reward is later
		// granted.
		GameEngine.GetInstance().VideoAdsBonusFlag = true;
	}

	/// <summary>
	/// Darkens the button while it is held down and restores full color on release.
	/// </summary>
	void OnPress(bool pressed)
	{
		if( !_enabled )
			return;
		
		if ( pressed )
		{
			buttonSprite.color= new Color( 0.7f, 0.7f, 0.7f, 1f );
		}
		else
		{
			buttonSprite.color= new Color( 1f, 1f, 1f, 1f );
		}
		
	}

}
