/*
 * Caches Facebook profile pictures and friend names in PlayerPrefs, keyed by a fixed prefix plus
 * the Facebook id. A picture is stored as a Base64 PNG string, with its width and height in two
 * int keys. A name is stored as a plain string. The three request methods skip ids already cached,
 * fetch the image by Graph API or plain URL, save it, and then tell the leaderboard panel so its
 * rows can call back into GetProfile.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Facebook.Unity;

public class UserProfileImageManager : MonoBehaviour {
	private static UserProfileImageManager _instance;
	private const string LOG_PREFIX = "MY_UserProfileImageManager ";
	private const string USER_PROFILE_IMAGE_RECORD_PREFIX = "UserProfileImageRecordPre-";
	private const string USER_PROFILE_IMAGE_WIDTH_PREFIX = "UserProfileImageWidthPre-";
	private const string USER_PROFILE_IMAGE_HEIGHT_PREFIX = "UserProfileImageHeightPre-";
	private const string USER_PROFILE_NAME_PREFIX = "UserProfileNamePre-";

	// Use this for initialization
	void Start () {
		// The instance is set in Start, so GetInstance returns null until this component has
		// started.
		_instance = this;
	}

	public static UserProfileImageManager GetInstance(){
		return _instance;
	}

    public string GetFriendNameById(string fid) {
        string name = PlayerPrefs.GetString(USER_PROFILE_NAME_PREFIX + fid, string.Empty);
        // A missing or empty name yields "..." rather than an empty label.
        if(name == null || name.Equals(string.Empty))
        {
            return "...";
        }
        return name;
    }
	
	public bool IsHaveProfile(string fid){
		string str = PlayerPrefs.GetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid, string.Empty);
		// An empty stored string counts as no profile, matching the check in GetProfile.
		if(str == null || str.Equals(string.Empty)){
			return false;
		}
		return true;
	}

	public Texture2D GetProfile(string fid){
		string str = PlayerPrefs.GetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid, null);
		if(str == null || str.Equals(string.Empty)){
			return null;
		}
		// Width and height fall back to 0 if absent. LoadImage resizes the texture to the decoded
		// PNG, so these only set the initial size.
		int width = PlayerPrefs.GetInt(USER_PROFILE_IMAGE_WIDTH_PREFIX + fid);
		int height = PlayerPrefs.GetInt(USER_PROFILE_IMAGE_HEIGHT_PREFIX + fid);
		byte[] data = Convert.FromBase64String(str);
		Texture2D texure = new Texture2D(width, height);
		texure.LoadImage(data);
		return texure;
    }

    public void SaveFriendName(string fid, string name) {
        PlayerPrefs.SetString(USER_PROFILE_NAME_PREFIX + fid, name);
        PlayerPrefs.Save();
    }

	public void SaveProfile(string fid, Texture2D texture){
		Debug.Log("UserProfileImageManager  SaveProfile  enter");
		byte[] data = texture.EncodeToPNG();
		// Base64 grows the PNG by a third, so a 10,000-byte image becomes a 13,336-character
		// string.
		string str = Convert.ToBase64String (data); 
		Debug.Log("UserProfileImageManager  SaveProfile length=" + str.Length);
		PlayerPrefs.SetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid, str);
		PlayerPrefs.SetInt(USER_PROFILE_IMAGE_WIDTH_PREFIX + fid, texture.width);
		PlayerPrefs.SetInt(USER_PROFILE_IMAGE_HEIGHT_PREFIX + fid, texture.height);
		Debug.Log("UserProfileImageManager  SaveProfile width=" + texture.width);
		Debug.Log("UserProfileImageManager  SaveProfile width=" + texture.height);
		// Save writes PlayerPrefs to disk now rather than on quit.
		PlayerPrefs.Save();
	}
	
	public void RequestProfileByMyID(string fid){
		// The cache check and the save both use the key "me", not fid, so only one own picture is
		// fetched. The panel is still notified with fid.
		if(IsHaveProfile("me"))return;
		StartCoroutine(RequestProfileByMyIDCo(fid));
	}
	
	private IEnumerator RequestProfileByMyIDCo(string fid){
		string url = "https://graph.facebook.com/" + fid + "/picture";
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("RequestProfileByURLCo  www error == " + www.error);
		if(string.IsNullOrEmpty(www.error) && www.texture != null){
			SaveProfile("me", www.texture);
			FacebookLeaderboardPannel.GetInstance().NotifyFriendsProfileLoaded(fid);
		}
	}

	public void RequestProfileByURL(string fid, string url){
		Debug.Log("MY_UserProfileImageManager RequestProfileByURL  fid=" + fid);
		if(IsHaveProfile(fid)){
			Debug.Log("MY_UserProfileImageManager RequestProfileByURL  fid have the profile");
			return;
		}
		StartCoroutine(RequestProfileByURLCo(fid, url));
	}

	private IEnumerator RequestProfileByURLCo(string fid, string url){
		Debug.Log("MY_UserProfileImageManager RequestProfileByURLCo  fid=" + fid);
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("MY_UserProfileImageManager RequestProfileByURLCo  www error == " + www.error);
		if(string.IsNullOrEmpty(www.error) && www.texture != null){
			SaveProfile(fid, www.texture);
			FacebookLeaderboardPannel.GetInstance().NotifyFriendsProfileLoaded(fid);
		}
	}
	
	public void LoadFriendImgFromID(string fid){
		Debug.Log("MY_UserProfileImageManager LoadFriendImgFromID  fid=" + fid);
		if(IsHaveProfile(fid)){
			Debug.Log("MY_UserProfileImageManager LoadFriendImgFromID  fid have the profile");
			return;
		}
		// Asks the Graph API for the picture through GraphUtil.GetPictureQuery with 128 and 128.
		// On an error or a missing texture it only logs, and the panel is not notified.
		FB.API(GraphUtil.GetPictureQuery(fid, 128, 128, null, false), HttpMethod.GET, (IGraphResult result) =>
		{
			if (result.Error != null)
			{
				Debug.LogError(LOG_PREFIX + result.Error + ": for friend " + fid);
				return;
			}
			
			if (result.Texture == null)
			{
				Debug.Log("MY_UserProfileImageManager LoadFriendImg: No Texture returned");
				return;
			}
			SaveProfile(fid, result.Texture);
			
			FacebookLeaderboardPannel.GetInstance().NotifyFriendsProfileLoaded(fid);
		}, null);
	}
}
