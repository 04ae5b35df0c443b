/*
 * Invite-reward button whose enabled state is pushed in through SetEnable rather than polled.
 * While disabled it stays 40% grey and ignores presses and clicks.
 */
using UnityEngine;

public class InviteRewardButton : MonoBehaviour {
    private UISprite _sprite;
    private bool _enabled = true;

    // Use this for initialization
    void Start () {
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetEnable(bool f) {
        // Colours change only on a real transition, so repeated calls with the same value leave a
        // pressed tint untouched.
        if (f && !_enabled) {
            _sprite.color = new Color(1, 1, 1, 1);
        }

        if (!f && _enabled) {
            _sprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
        }
        _enabled = f;
    }

    void OnPress(bool p) {
        if (!_enabled) return;
        if (p) {
            _sprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
        } else {
            _sprite.color = new Color(1, 1, 1, 1);
        }
    }

    void OnClick() {
        if (!_enabled) return;
        FacebookLeaderboardPannel.GetInstance().NotifyInviteRewardButtonClick();
    }
}
