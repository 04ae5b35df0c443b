/*
 * Login button that darkens its background sprite while pressed. On click it plays the click sound
 * and tells the leaderboard panel that login was requested.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour {
	private UISprite _bgSprite;
	private UISprite _iconSprite;
	private UISprite _fruitSprite;

	// Use this for initialization
	void Start () {
        // The children are looked up by exact name, so renaming either child in the prefab makes
        // Find return null and this line throw.
        _bgSprite = transform.Find("Sprite (facebookLoginButton)").GetComponent(typeof(UISprite)) as UISprite;
        _iconSprite = transform.Find("Sprite (facebookIcon)").GetComponent(typeof(UISprite)) as UISprite;       
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool p){
		if(p){
			// A press tints the background to 40% grey, and release restores full white.
			_bgSprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
		}else{
			_bgSprite.color = new Color(1f, 1f, 1f, 1);
		}
	}

	void OnClick(){
        MusicManager.GetInstance().PlayButtonClickSound();
        FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
	}

}
