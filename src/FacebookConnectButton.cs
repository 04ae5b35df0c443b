/*
 * Shows the Facebook connect button's state by polling the login status every frame. When logged
 * in, it greys out the button and blocks input. When logged out, it shows the reward icon only
 * until the login reward has been granted. Clicks go to the leaderboard panel.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookConnectButton : MonoBehaviour {
    public UILabel buttonLabel;
    public UILabel rewardLabel;
    public UISprite rewardSprite;
    private UISprite _sprite;
    private bool _enabled;

    private void Start() {
        // Update and OnPress use this cached sprite, so it must sit on the same GameObject.
        _sprite = GetComponent(typeof(UISprite)) as UISprite;
    }

    void Update() {
        if (FB.IsLoggedIn) {
            _enabled = false;
            _sprite.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
            // The reward widgets are optional, but rewardSprite must be assigned whenever
            // rewardLabel is.
            if (rewardLabel != null) {
                rewardLabel.alpha = 0.7f;
                rewardSprite.alpha = 0.7f;
            }

            buttonLabel.text = "Connected";
        } else {
            _enabled = true;
            if (rewardLabel != null) {
                rewardLabel.alpha = 1.0f;
                rewardSprite.alpha = 1.0f;
            }

            buttonLabel.text = "Connect";
        }

        if (FB.IsLoggedIn) {
            if (rewardLabel != null) {
                rewardLabel.text = "Connected";
                rewardSprite.alpha = 0.0f;
            }
        } else if (UserRewardManager.GetInstance().FacebookLoginRewarded) {
            if (rewardLabel != null) {
                rewardLabel.text = "Connect";
                rewardSprite.alpha = 0.0f;
            }
        } else {
            if (rewardLabel != null) {
                rewardLabel.text = "Connect";
                rewardSprite.alpha = 1.0f;
            }
        }
    }

    void OnPress(bool p) {

        // Update sets _enabled each frame, so presses are ignored while logged in.
        if (!_enabled) {
            return;
        }

        if (p) {
            _sprite.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
        } else {
            _sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    void OnClick() {

        if (!_enabled) {
            return;
        }

        MusicManager.GetInstance().PlayButtonClickSound();
        FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
    }
}
