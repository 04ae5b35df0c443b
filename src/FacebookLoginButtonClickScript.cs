/*
 * Passes a click to the leaderboard panel's login handler, without the click sound that the other
 * login button plays.
 */
using UnityEngine;

public class FacebookLoginButtonClickScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
        FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
    }

}
