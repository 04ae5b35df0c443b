/*
 * Invite-for-coins button whose state is pulled from the leaderboard panel every frame. Update
 * copies the enabled flag and the label text. OnPress and OnClick do nothing while the button is
 * disabled.
 */
using UnityEngine;

public class InviteFreeCoinsButton : MonoBehaviour {
    private UISprite _sprite;
    public UILabel buttonLabel;
    private bool _enabled = true;

    // Use this for initialization
    void Start () {
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
        bool wasEnabled = _enabled;
        _enabled = FacebookLeaderboardPannel.GetInstance().InviteEnabel;
        if (_enabled) {
            if (!wasEnabled) _sprite.color = new Color(1, 1, 1, 1);
            buttonLabel.text = FacebookLeaderboardPannel.GetInstance().InviteLabelText;            
            // The enabled label is drawn at scale 20, the sprite white again once enabled. The
            // disabled label is drawn at 18, with the sprite greyed to 70%.
            buttonLabel.transform.localScale = new Vector3(20, 20, 1);
        } else {
            _sprite.color = new Color(0.7f, 0.7f, 0.7f, 1);
            buttonLabel.text = FacebookLeaderboardPannel.GetInstance().InviteLabelText;            
            buttonLabel.transform.localScale = new Vector3(18, 18, 1);
        }
	}

    void OnPress(bool p) {
        if (!_enabled) return;
        if (p) {
            _sprite.color = new Color(0.7f, 0.7f, 0.7f, 1);
        } else {
            _sprite.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Unlike InviteButton, no click sound is played here.
    /// </summary>
    void OnClick() {
        if (!_enabled) return;
        FacebookLeaderboardPannel.GetInstance().NotifyInviteRewardButtonClick();
    }
}
