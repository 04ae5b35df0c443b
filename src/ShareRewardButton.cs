/*
 * Share button that passes a click to the leaderboard panel only while the panel reports sharing
 * as enabled. Otherwise the tap is dropped.
 */
using UnityEngine;

public class ShareRewardButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
        if (FacebookLeaderboardPannel.GetInstance().ShareEnabel) {
            FacebookLeaderboardPannel.GetInstance().NotifyShareButtonClicked();
        }
    }

}
