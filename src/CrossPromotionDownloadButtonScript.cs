/*
 * Shows the button only while house ads are allowed; a click plays a sound and opens the store
 * page picked by _cIndex.
 */
using UnityEngine;

public class CrossPromotionDownloadButtonScript : MonoBehaviour {
	
	private bool _enable = false;
	/// <summary>
	/// While true, Update keeps alpha and _enable as they are.
	/// </summary>
	private bool _press = false;
	private UISprite _sprite;

	/// <summary>
	/// Values 1 to 4 pick a page; any other value only plays the sound.
	/// </summary>
	public int _cIndex = 1;
	
	// Use this for initialization
	private void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_sprite.alpha = 0;
	}
	
	// Update is called once per frame
	private void Update () {
		if (_press) {
			return;
		}
		
		if (HouseAdManager.GetInstance().ShouldShowHouseAd()) {
			_sprite.alpha = 1.0f;
			_enable = true;
		} else {
			_sprite.alpha = 0;
			_enable = false;
		}
	}

	private void OnPress(bool p) {
		// A press started while hidden never sets _press.
		if (!_enable) return;

		_press = p;
	}
	
	private void OnClick() {		
		if (!_enable) return;

		MusicManager.GetInstance().PlayButtonClickSound();

		switch (_cIndex) {
		case 1: 
			Application.OpenURL("market://details?id=com.cx.GeniesJewels");
			break;
		case 2:
			Application.OpenURL("market://details?id=com.free.jewel.legend");
			break;
		case 3:
			Application.OpenURL("market://details?id=com.free.jewel.legend2");
			break;
		case 4:
			Application.OpenURL("market://details?id=com.dots.puzzle.splash");
			break;
		}
		
	}
}
