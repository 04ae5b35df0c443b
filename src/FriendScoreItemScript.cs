/*
 * Leaderboard row for one friend that slides up into place when created and, for rows flagged
 * noScore, acts as an invite button. Start records the layout position as the target, drops the
 * row 240 units below it and lets Update raise it 20 units per frame. The friend picture is taken
 * from the profile cache in Start, and again in UpdateFriendProfile once a download finishes.
 */
using UnityEngine;

public class FriendScoreItemScript : MonoBehaviour {
	private string _fId = string.Empty;
	private Vector3 targetPos;
	private const int FLY_Y_OFFSET = 240; 

	private UISprite _inviteButton;
	private UITexture _friendIconTexture;
    public bool noScore = false;

    private bool _moving = false;
	private const float MOVE_FRAMES = 12;
    private const float speedFactor = 0.05f;
    private const float speed = 20.0f;
	private int moveIndex = 0;

	public string FacebookId{
		get{ return _fId; }
		set{ _fId = value; }
	}

	// Use this for initialization
	void Start () {
		targetPos = transform.localPosition;
		transform.localPosition = new Vector3(targetPos.x, targetPos.y - FLY_Y_OFFSET, targetPos.z);
		_moving = true;
		moveIndex = 0;
		Transform inviteButtonTransform = transform.Find("inviteButton");
		// Rows without an inviteButton child leave _inviteButton null. OnPress and OnClick touch
		// it only when noScore is set.
		if(inviteButtonTransform != null)
			_inviteButton  = inviteButtonTransform.GetComponent(typeof(UISprite)) as UISprite;
		_friendIconTexture = transform.Find("iconObj").Find("friendIcon").GetComponent(typeof(UITexture)) as UITexture;
		if(UserProfileImageManager.GetInstance().IsHaveProfile(_fId)){
			Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
            material.mainTexture = UserProfileImageManager.GetInstance().GetProfile(_fId);
			_friendIconTexture.material = material;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(_moving){
			moveIndex ++;
			// Trace: frames with moveIndex 1 to 12 each add 20, which is the 240 units of the drop.
			// On frame 13 the row is set exactly onto targetPos.
			if(moveIndex > MOVE_FRAMES){
				_moving = false;
				transform.localPosition = targetPos;
			}else{
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + speed, transform.localPosition.z);
			}
		}
	}

	public void UpdateFriendProfile(){
		if(UserProfileImageManager.GetInstance().IsHaveProfile(_fId)){
			Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
            material.mainTexture = UserProfileImageManager.GetInstance().GetProfile(_fId);
			_friendIconTexture.material = material;
		}
	}

    void OnPress(bool p) {
        // Only rows for friends without a score respond to presses.
        if (!noScore) return;
        if (p) {
            _inviteButton.color = new Color(0.4f, 0.4f, 0.4f, 1);
        } else {
            _inviteButton.color = new Color(1, 1, 1, 1);
        }
        _inviteButton.MarkAsChanged();
    }

    void OnClick(){
        if (!noScore) return;
        MusicManager.GetInstance().PlayButtonClickSound();
        FacebookLeaderboardPannel.GetInstance().InviteFriendsNonPlay();
	}
}
