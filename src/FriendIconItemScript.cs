/*
 * Friend icon cell that shows the cached profile picture and name for the Facebook id held in
 * FacebookId. Start fills the cell if the cache already holds the picture. Otherwise the default
 * icon stays visible until UpdateFriendProfile is called after the picture arrives.
 * UpdateFriendProfile finds the texture child itself, in case it runs before Start.
 */
using UnityEngine;

public class FriendIconItemScript : MonoBehaviour {
	private string _fId = string.Empty;
	private UITexture _friendIconTexture;
    public UILabel _playerName;
    public UISprite _defaultIcon;
    public UISprite _borderSprite;


    /// <summary>
    /// Must be set before Start runs, because Start reads it only once to look up the cache.
    /// </summary>
    public string FacebookId{
		get{ return _fId; }
		set{ _fId = value; }
	}

	// Use this for initialization
	void Start () {
		_friendIconTexture = transform.Find("Texture").GetComponent(typeof(UITexture)) as UITexture;        
		Debug.Log("FriendIconItemScript  start  _friendIconTexture=" + _friendIconTexture);
		if(UserProfileImageManager.GetInstance().IsHaveProfile(_fId)){
            Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
            _friendIconTexture.material = material;

            _friendIconTexture.mainTexture = UserProfileImageManager.GetInstance().GetProfile(_fId);
            // The placeholder is hidden only once a real picture has been set.
            _defaultIcon.alpha = 0;

            _playerName.text = UserProfileImageManager.GetInstance().GetFriendNameById(_fId);

            _friendIconTexture.MarkAsChanged();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UpdateFriendProfile(){
        Debug.Log("MY_Facebook  UpdateFriendProfile  enter fid=" + _fId);
		// Covers a call that arrives before Start has cached the texture child.
		if(_friendIconTexture == null){
			_friendIconTexture = transform.Find("Texture").GetComponent(typeof(UITexture)) as UITexture;
		}

		if(UserProfileImageManager.GetInstance().IsHaveProfile(_fId)){
            Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
            _friendIconTexture.material = material;
            _friendIconTexture.mainTexture = UserProfileImageManager.GetInstance().GetProfile(_fId);
            // Unlike Start, this also sets the texture's alpha to 1.
            _friendIconTexture.alpha = 1;
            _defaultIcon.alpha = 0;

            _playerName.text = UserProfileImageManager.GetInstance().GetFriendNameById(_fId);

            _friendIconTexture.MarkAsChanged();
        }
    }

    void OnClick() {
        MusicManager.GetInstance().PlayButtonClickSound();
    }
}
