/*
 * Toggles either background music or sound effects, chosen by _forMusic. Start shows the on or off
 * icon from the saved setting. Each click reads the icon to learn the current state, then flips
 * the saved setting, the icon and the matching volume between 0 and 36.
 */
using UnityEngine;

public class MuteButtonClick : MonoBehaviour 
{
	public bool _forMusic;//true for music
	private UISprite _sprite;

	// Use this for initialization
	void Start () 
	{
		_sprite = transform.GetComponent(typeof(UISprite)) as UISprite;
		if(_forMusic)
		{
			if(SettingManager.GetInstance().IsBGMEnable())
			{
				_sprite.spriteName = "iconM";
			}
			else
			{
				_sprite.spriteName = "iconMO";
			}
		}
		else
		{
			if(SettingManager.GetInstance().IsSEEnable())
			{
				_sprite.spriteName = "iconV";
			}
			else
			{
				_sprite.spriteName = "iconVO";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		if(_forMusic)
		{
			// The sprite name is the only state kept here: any name other than the on icon counts
			// as off, so a click turns it on.
			if(_sprite.spriteName.Equals("iconM"))
			{
				SettingManager.GetInstance().SetBGMEnable(false);
				_sprite.spriteName = "iconMO";
				MusicManager.SetBGMVolume(0.0f);
			}
			else
			{
				SettingManager.GetInstance().SetBGMEnable(true);
				_sprite.spriteName = "iconM";
				MusicManager.SetBGMVolume(36.0f);
			}
		}//for music
		else
		{
			if(_sprite.spriteName.Equals("iconV"))
			{
				
				SettingManager.GetInstance().SetSEEnable(false);
				_sprite.spriteName = "iconVO";
				MusicManager.SetSoundVolume(0.0f);
			}
			else
			{
				SettingManager.GetInstance().SetSEEnable(true);
				_sprite.spriteName = "iconV";
				MusicManager.SetSoundVolume(36.0f);
			}
		}//for sound effect
	}
}
