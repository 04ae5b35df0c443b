/*
 * Connects the game to Facebook through the Facebook Unity SDK: it logs the player in, reads their
 * profile, friends and app scores through Graph API calls, and places a friend icon on the stage
 * map at each friend's score. Start stores the singleton and calls FB.Init. If a session already
 * exists, FBInitCallback fetches the player's own score, syncs user data with DataServerManager
 * and replays the friends and scores JSON cached in PlayerPrefs. A fresh login runs GetPlayerInfo,
 * GetMyScore and then GetFriends, which leads to NotifyFriendsLoaded, GetScores, HandleScoresData
 * and finally DisplayFacebookFriendsOnMap. The friends and friendScores lists are shared state
 * that each response replaces wholesale. Update refreshes 24-hour cooldown countdowns for the
 * invite and share buttons every frame, and successful shares and a first login grant coins.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using MiniJSON;

/// <summary>
/// A scene component used as a singleton: Start stores the most recently started instance in
/// _instance, and GetInstance returns null until some instance's Start has run.
/// </summary>
public class FacebookLeaderboardPannel : MonoBehaviour {

    static FacebookLeaderboardPannel _instance;
    const string LOG_PREFIX = "MY_Facebook ";

    public UnityEngine.GameObject facebookFriendsPlayerIconObj;
    public UnityEngine.GameObject facebookFriendsPlayerIconObj2;

    public UnityEngine.GameObject facebookFriendIconPrefab;

    public UILabel inviteRewardButtonLabel;
    public UISprite inviteRewardButton;
    public InviteRewardButton inviteRewardButtonScript;

    public UILabel shareButtonLabel;
    public UISprite shareButtonSprite;

    float tweenTime = 1f;
    bool _useTweenFlag = false;
    bool _inviteDisplayFlag;
    const int HIDE_POS_Y = -800;
    const int SHOW_POS_Y = -200;

    bool _inited = false;
    const int FRIENDS_LIMIT = 100;

    private int _currentView = VIEW_LOGIN;
    private const int VIEW_LOGIN = 1;
    private const int VIEW_LOADING = 2;
    private const int VIEW_HIGHEST_STAGE = 3;
    private const int VIEW_STAGE_SCORE = 4;
    private const int VIEW_STAGE_SHARE = 5;
    private const int VIEW_NO_FRIENDS = 6;

    /// <summary>
    /// PlayerPrefs keys that hold the raw Graph JSON of the last successful friends and scores
    /// responses, so FBInitCallback can redraw the map before the network answers.
    /// </summary>
    private const string FACEBOOK_FRIENDS_RECORD = "FacebookFriendsRecord";
    private const string FACEBOOK_FRIENDS_SCORES_RECORD = "FacebookFriendsScoresRecord";

    /// <summary>
    /// One cooldown length shared by the invite countdown, the share countdown and
    /// FacebookShareShouldReward.
    /// </summary>
    private const int COOLDOWN_HOURS = 24;

    public const string GAME_NAME_ON_FACEBOOK = "Super Jewels";
    public const string GAME_NAME_ID = "YOUR_FACEBOOK_APP_ID";
    /// <summary>
    /// Both URLs are turned into Uri objects on every invite and share, so they must stay absolute,
    /// well-formed URLs or the Uri constructor throws.
    /// </summary>
    public const string GAME_SHARE_URL = "https://apps.facebook.com/superjewels";
    public const string GAME_ICON_PREVIEW_URL = "https://cdn.example/iaps/SuperJewels/180.png";


    bool _pendingStageLeaderboard = false;

    /// <summary>
    /// Sample response in the shape of the /app/scores result, a "data" array of entries with a
    /// score and a user with id and name; only TestScores reads it.
    /// </summary>
    string testScores = "{\"data\":[{\"score\":11,\"user\":{\"name\":\"Alex Sample\",\"id\":\"100000000000001\"}},{\"score\":7,\"user\":{\"name\":\"Jamie  Tester\",\"id\":\"100000000000002\"}}]}";
    string testFriends = "{\"data\":[{\"id\":\"100000000000002\",\"first_name\":\"Jamie\",\"picture\":{\"data\":{\"height\":130,\"is_silhouette\":false,\"url\":\"https://images.example/friends/p130x130/friend.jpg\",\"width\":130}}}],\"paging\":{\"cursors\":{\"before\":\"QVFIUkVKcUs0YjQ4cXdONlFpMDBNWENHME5TRGNBZAl9kR24tSzVEZAWkxeVctakQ4MHpQaFRVQVMxR0E3YjBpdy1YTkZARQUJ4NHRtOV94NXc2YkllZAzJOcmRB\",\"after\":\"QVFIUkVKcUs0YjQ4cXdONlFpMDBNWENHME5TRGNBZAl9kR24tSzVEZAWkxeVctakQ4MHpQaFRVQVMxR0E3YjBpdy1YTkZARQUJ4NHRtOV94NXc2YkllZAzJOcmRB\"}},\"summary\":{\"total_count\":9}}";

    private const string FACEBOOK_TOKEN_RECORD = "FacebookTokenRecord";

    Dictionary<string, string> profile;
    /// <summary>
    /// Entries from the "data" array of the /me/friends response, each a dictionary with "id",
    /// "first_name" and "picture" → "data" → "url". The list is empty after Start and is replaced
    /// whole by DeserializeJSONFriendsEx.
    /// </summary>
    List<object> friends;

    /// <summary>
    /// Score entries rebuilt by HandleScoresData, each a dictionary with "score" and a "user"
    /// dictionary that holds "id" and "name". It stays null until the first scores arrive.
    /// </summary>
    List<object> friendScores;

    private const string LAST_INVITE_TIME_RECORD = "LastInviteTimeRecord";
    /// <summary>
    /// Loaded from PlayerPrefs in Start; Update measures the invite cooldown from it.
    /// </summary>
    private DateTime _lastInviteTime;

    private const string LAST_SHARE_TIME_RECORD = "LastShareTimeRecord";
    /// <summary>
    /// Loaded in Start, and set and persisted by FacebookShareCallback whenever a share reward is
    /// granted.
    /// </summary>
    private DateTime _lastShareTime;


    /// <summary>
    /// Both flags are recomputed every frame by Update, so their value can trail a cooldown's end
    /// by at most one frame.
    /// </summary>
    bool _shareEnable = false;
    bool _inviteEnable = false;

    public static FacebookLeaderboardPannel GetInstance()
    {
        return _instance;
    }

    public bool ShareEnabel
    {
        get { return _shareEnable; }
    }
    public bool InviteEnabel
    {
        get { return _inviteEnable; }
    }

    /// <summary>
    /// Mirrors the text Update writes to the invite label, either "Invite" or the hh:mm:ss
    /// countdown, so other UI can show the same value.
    /// </summary>
    public string InviteLabelText
    {
        get { return _inviteLabelText; }
    }

    string _inviteLabelText = string.Empty;


    /// <summary>
    /// Uses local DateTime.Now for both cooldowns, so a change to the device clock shortens or
    /// lengthens them. Both button labels must be assigned in the scene, because they are written
    /// every frame.
    /// </summary>
    void Update()
    {
        DateTime now = DateTime.Now;
        TimeSpan deltaT = now.Subtract(_lastInviteTime);
        // With the year-2000 default set in Start, the cooldown is already over on a first run, so
        // the button reads "Invite" at once.
        if (deltaT.TotalHours >= COOLDOWN_HOURS)
        {
            this.inviteRewardButtonLabel.text = "Invite";
            _inviteEnable = true;
            _inviteLabelText = "Invite";
        }
        else
        {
            _inviteEnable = false;

            // The countdown is the seconds left of the cooldown. Example: 1h30m10s after the last
            // invite gives 22:29:50, and 1h30m0s gives 22:30:00.
            int left = COOLDOWN_HOURS * 3600 - (int)(now.Subtract(_lastInviteTime).TotalSeconds);
            int cH = left / 3600;
            int cM = left / 60 % 60;
            int cS = left % 60;
            this.inviteRewardButtonLabel.text = cH.ToString("00")+":"+cM.ToString("00")+":"+cS.ToString("00");
            _inviteLabelText = this.inviteRewardButtonLabel.text;
        }

        TimeSpan deltaT2 = now.Subtract(_lastShareTime);
        if (deltaT2.TotalHours >= COOLDOWN_HOURS)
        {
            this.shareButtonLabel.text = "Share";
            _shareEnable = true;
        }
        else
        {
            _shareEnable = false;

            // Same arithmetic as the invite countdown. For example, 23h59m59s after the last share
            // gives 1 second left and the label 00:00:01.
            int left = COOLDOWN_HOURS * 3600 - (int)(now.Subtract(_lastShareTime).TotalSeconds);
            int cH = left / 3600;
            int cM = left / 60 % 60;
            int cS = left % 60;
            this.shareButtonLabel.text = cH.ToString("00") + ":" + cM.ToString("00") + ":" + cS.ToString("00");
        }

    }



    /// <summary>
    /// Goes through the singleton rather than this, so the invite runs on whichever instance
    /// registered last in Start.
    /// </summary>
    public void NotifyInviteRewardButtonClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();
        FacebookLeaderboardPannel.GetInstance().InviteFriendsNonPlay();
    }

    /// <summary>
    /// The value stored is read from AccessToken.CurrentAccessToken rather than from the argument.
    /// The method returns without writing when there is no session or the token string is empty.
    /// </summary>
    void SaveFacebookToken(string t)
    {
        if (!FB.IsLoggedIn) return;
        if (AccessToken.CurrentAccessToken.TokenString.Equals(string.Empty)) return;
        Debug.Log("MY_Facebook SaveFacebookToken  enter");
        PlayerPrefs.SetString(FACEBOOK_TOKEN_RECORD, AccessToken.CurrentAccessToken.TokenString);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Prefers the live session token and otherwise falls back to the last saved one. It returns an
    /// empty string when nothing was ever saved.
    /// </summary>
    string RetrieveFacebookToken()
    {

        if (FB.IsLoggedIn && !AccessToken.CurrentAccessToken.TokenString.Equals(string.Empty))
        {
            return AccessToken.CurrentAccessToken.TokenString;
        }

        string token = PlayerPrefs.GetString(FACEBOOK_TOKEN_RECORD, string.Empty);
        Debug.Log("MY_Facebook RetrieveFacebookToken  enter");
        
        return token;
    }

    void SaveFriendsRecord(string txt)
    {
        PlayerPrefs.SetString(FACEBOOK_FRIENDS_RECORD, txt);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// An empty record means nothing was cached, and friends is then left untouched. Otherwise the
    /// cached list is parsed into friends, and NotifyFriendsLoaded also starts a network GetScores
    /// request.
    /// </summary>
    void RetrieveFriendsRecord()
    {
        Debug.Log("MY_Facebook RetrieveFriendsRecord  enter");
        string txt=PlayerPrefs.GetString(FACEBOOK_FRIENDS_RECORD, string.Empty);
        if (txt.Equals(string.Empty))
        {
            return;
        }
        friends = DeserializeJSONFriendsEx(txt);
        NotifyFriendsLoaded();
    }

    /// <summary>
    /// Assigns the parsed "data" array to the friends field as well as returning it. If the text is
    /// not a JSON object, the `as` cast yields null and the indexer throws NullReferenceException;
    /// if the "data" key is missing, the indexer throws KeyNotFoundException.
    /// </summary>
    public List<object> DeserializeJSONFriendsEx(string response)
    {
        Debug.Log("MY_Facebook DeserializeJSONFriendsEx  enter");
        var responseDictionary = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
        friends = new List<object>();
        friends = (List<object>)responseDictionary["data"];
        Debug.Log("MY_Facebook DeserializeJSONFriendsEx  friends number=" + friends.Count);
        Debug.Log("MY_Facebook DeserializeJSONFriendsEx  friends=" + friends.ToString());

        return friends;
    }

    void SaveScoresRecord(string txt)
    {
        PlayerPrefs.SetString(FACEBOOK_FRIENDS_SCORES_RECORD, txt);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// DeserializeJSONScoresEx already runs HandleScoresData, which rebuilds friendScores and
    /// redraws the map. The assignment then stores the parsed list, which holds the same entry
    /// dictionaries.
    /// </summary>
    void RetrieveScoresRecord()
    {
        Debug.Log("MY_Facebook RetrieveScoresRecord  enter");
        string txt = PlayerPrefs.GetString(FACEBOOK_FRIENDS_SCORES_RECORD, string.Empty);
        if (txt.Equals(string.Empty))
        {
            return;
        }
        friendScores = DeserializeJSONScoresEx(txt);
    }

    /// <summary>
    /// Parses a cached or raw scores response and passes it through HandleScoresData, so calling it
    /// also requests friend images and redraws the map icons.
    /// </summary>
    public List<object> DeserializeJSONScoresEx(string response)
    {
        Debug.Log("MY_Facebook DeserializeJSONFriendsEx  enter");
        var responseDictionary = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
        List<object> ret = (List<object>)responseDictionary["data"];
        Debug.Log("MY_Facebook DeserializeJSONScoresEx  scores number=" + ret.Count);
        Debug.Log("MY_Facebook DeserializeJSONScoresEx  scores=" + ret.ToString());
        HandleScoresData(ret);
        return ret;
    }


    /// <summary>
    /// The lists are created here so Count and the loops over friends work before any Graph
    /// response has arrived.
    /// </summary>
    void Start()
    {

        Debug.Log("MY_Facebook FacebookLeaderboardPannel  Start  enter!!!!!!!!!!!!!!!");
        _instance = this;

        // Initialize the Facebook SDK
        FB.Init(FBInitCallback, OnHideUnity, null);
        _inited = false;

        profile = new Dictionary<string, string>();
        friends = new List<object>();

        string lTimeStr = PlayerPrefs.GetString(LAST_INVITE_TIME_RECORD, string.Empty);
        if (lTimeStr.Equals(string.Empty))
        {
            // A date far in the past makes both cooldowns count as expired until a real time is
            // stored.
            _lastInviteTime= new DateTime(2000,1,1);
        }
        else
        {
            // The stored string comes from DateTime.ToString() with the current culture; one
            // that no longer parses, after a change of culture, reads as long past.
            DateTime.TryParse(lTimeStr, out _lastInviteTime);
        }

        lTimeStr = PlayerPrefs.GetString(LAST_SHARE_TIME_RECORD, string.Empty);
        if (lTimeStr.Equals(string.Empty))
        {
            _lastShareTime = new DateTime(2000, 1, 1);
        }
        else
        {
            // As with the invite time, a stored string that fails to parse leaves the default
            // DateTime, which also counts as expired.
            DateTime.TryParse(lTimeStr, out _lastShareTime);
        }

    }

    /// <summary>
    /// Without a session, the player is asked to log in through the login message window and
    /// nothing is sent. Otherwise the mobile app invite dialog opens, and any exception thrown by
    /// the call shows a generic warning.
    /// </summary>
    public void InviteFriendsNonPlay()
    {
        if(!FB.IsLoggedIn)
        {
            MessageWindow.GetInstance().ShowMessage("Login?", "Login you facebook first, continue?", MessageWindow.MESSAGE_WINDOW_FACEBOOK_LOGIN);
            return;
        }

        try
        {
            FB.Mobile.AppInvite(new Uri(GAME_SHARE_URL), new Uri(GAME_ICON_PREVIEW_URL));
        }
        catch (Exception)
        {
            MessageWindow.GetInstance().ShowWarning("Unkown error!");
        }
    }
  
    /// <summary>
    /// The _inited guard lets the body run only once after Start. It does nothing when no session
    /// exists, leaving the work to LoginCallback.
    /// </summary>
    void FBInitCallback()
    {
        if (_inited) return;

        Debug.Log("MY_Facebook  FBInitCallback   enter");
        _inited = true;
        if (FB.IsLoggedIn)
        {
            Debug.Log("MY_Facebook  FacebookLeaderboardPannel FBInitCallback   IsLoggedIn");
            _pendingStageLeaderboard = true;
            Debug.Log("MY_Facebook  FBInitCallback   have CurrentAccessToken");
            GetMyScore();

            DataServerManager.GetInstance().Facebook_ID = AccessToken.CurrentAccessToken.UserId;
            DataServerManager.GetInstance().ReadUserDataFromServer();
            DataServerManager.GetInstance().UploadUserData();

            // Friends are replayed before scores. NotifyFriendsLoaded sends an asynchronous
            // GetScores request, while RetrieveScoresRecord draws the cached scores right away,
            // and those are replaced when GetScoresCallback answers.
            RetrieveFriendsRecord();
            RetrieveScoresRecord();
        }
    }

    public void NotifyStageFinished(int stage)
    {
        if (!FB.IsLoggedIn)
        {
            return;
        }
    }

    /// <summary>
    /// Rebuilds the friend icons on the map from friendScores. Icons for stages up to 64 go under
    /// the first container and higher stages under the second.
    /// </summary>
    public void DisplayFacebookFriendsOnMap()
    {
        Debug.Log("MY_Facebook DisplayFacebookFriendsOnMap  enter");
        // Returns before clearing, so an empty score list keeps the icons from the last draw.
        if (friendScores.Count <= 0)
        {
            Debug.Log("MY_Facebook DisplayFacebookFriendsOnMap  friendScores.count<=0");
            return;
        }
        GameObject child;
        // Destroy takes effect at the end of the frame, so the children keep their indices during
        // this loop.
        for (int i = 0; i < facebookFriendsPlayerIconObj.transform.childCount; i++)
        {
            child = facebookFriendsPlayerIconObj.transform.GetChild(i).gameObject;
            Destroy(child);
        }
        // Detaching removes the doomed children from the hierarchy right away, so childCount is 0
        // and the new icons do not mix with objects still waiting to be destroyed.
        facebookFriendsPlayerIconObj.transform.DetachChildren();

        for (int i = 0; i < facebookFriendsPlayerIconObj2.transform.childCount; i++)
        {
            child = facebookFriendsPlayerIconObj2.transform.GetChild(i).gameObject;
            Destroy(child);
        }
        facebookFriendsPlayerIconObj2.transform.DetachChildren();

        for (int i=0;i<friendScores.Count;i++)
        {
            Dictionary<string, object> entry = (Dictionary<string, object>)friendScores[i];

            int score = GraphUtil.GetScoreFromEntry(entry);

            Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];
            string userId = (string)user["id"];
            string userName = (string)user["name"];

            // The player's own entry is in the list but gets no icon.
            if ( userId.Equals(AccessToken.CurrentAccessToken.UserId) )
            {
                continue;
            }

            // The score is read as a stage number. Values outside 1..MapPanel.STAGE_NUM, including
            // 0 for a friend with no score, get no icon.
            if (score<=0||score>MapPanel.STAGE_NUM)
            {
                continue;   
            }
            Debug.Log("MY_Facebook DisplayFacebookFriendsOnMap  display a friend:" + userName+" at Level "+score);
            child = Instantiate(facebookFriendIconPrefab) as GameObject;
            // Splits the icons by stage: a score of 64 goes under the first container and 65 under
            // the second.
            if (score>64)
            {
                child.transform.parent = facebookFriendsPlayerIconObj2.transform;
            }
            else
            {
                child.transform.parent = facebookFriendsPlayerIconObj.transform;
            }
            child.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            // The icon sits at the next stage to play, 45 units below it and at z -1. For example,
            // a score of 10 uses the position of stage 11.
            Vector3 pos = MapPanel.GetInstance().GetStagePosition(score + 1);
            child.transform.localPosition = new Vector3(pos.x, pos.y - 45, -1);

            // The prefab must contain a child named "PlayerName-Label" with a UILabel, or this
            // line throws.
            UILabel nameLabel = child.transform.Find("PlayerName-Label").GetComponent(typeof(UILabel)) as UILabel;
            nameLabel.text = userName.ToString();

            FriendIconItemScript script = (FriendIconItemScript)child.GetComponent(typeof(FriendIconItemScript));
            // The stored id is what the icon's UpdateFriendProfile uses when
            // NotifyFriendsProfileLoaded refreshes the icons.
            script.FacebookId = userId;
        }
    }

    public void GetScores()
    {
        Debug.Log("MY_Facebook GetScores  enter");
        // Asks for the app's score entries with the score and user fields, with a limit of 100
        // applied to the user field.
        FB.API("/app/scores?fields=score,user.limit(100)", HttpMethod.GET, GetScoresCallback);
    }

    /// <summary>
    /// Runs the embedded sample through HandleScoresData, which requests images and redraws the map
    /// without any network call.
    /// </summary>
    void TestScores()
    {
        Debug.Log("MY_Facebook TestScores  enter");
        var responseDictionary = MiniJSON.Json.Deserialize(testScores) as Dictionary<string, object>;
        List<object> scoresList = (List<object>)responseDictionary["data"];
        HandleScoresData(scoresList);

    }

    /// <summary>
    /// On error, only logs, and the previous friendScores and icons stay. On success, the raw JSON
    /// is cached before parsing, so the next FBInitCallback can replay it.
    /// </summary>
    void GetScoresCallback(IGraphResult result)
    {
        Debug.Log("MY_Facebook GetScoresCallback   enter");
        if (result.Error != null)
        {
            Debug.Log("MY_Facebook GetScoresCallback   error");
            Debug.LogError(LOG_PREFIX + result.Error);
            return;
        }
        Debug.Log(LOG_PREFIX + result.RawResult);

        SaveScoresRecord(result.RawResult);

        List<object> scoresList = new List<object>();
        object data;
        // A result without "data" gives an empty list. HandleScoresData then empties friendScores,
        // but the map keeps its old icons.
        if (result.ResultDictionary.TryGetValue("data", out data))
        {
            scoresList = (List<object>)data;
        }
        HandleScoresData(scoresList);
    }


    /// <summary>
    /// Replaces friendScores with a new list of every entry in the response. Each entry must
    /// contain a "user" with string "id" and "name", or the casts throw partway through and leave a
    /// partial list.
    /// </summary>
    void HandleScoresData(List<object> scoresResponse)
    {
        Debug.Log("MY_Facebook HandleScoresData   enter");
        friendScores = new List<object>();
        foreach (object score in scoresResponse)
        {
            Debug.Log("MY_Facebook HandleScoresData   start a score item ==================");

            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];
            string userId = (string)user["id"];
            string userName = (string)user["name"];
            UserProfileImageManager.GetInstance().SaveFriendName(userId, userName);

            friendScores.Add(entry);

            // Every name is recorded, but images are requested only for other players.
            if (!string.Equals(userId, AccessToken.CurrentAccessToken.UserId))
            {
                UserProfileImageManager.GetInstance().LoadFriendImgFromID(userId);
            }
        }

        DisplayFacebookFriendsOnMap();

    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
        }
        else
        {
        }
    }

    /// <summary>
    /// True once 24 hours have passed since the last rewarded share. For example, after a reward at
    /// 10:00, the next share earns a reward from 10:00 the following day.
    /// </summary>
    bool FacebookShareShouldReward()
    {
        DateTime now = DateTime.Now;
        if (now.Subtract(_lastShareTime).TotalHours >= COOLDOWN_HOURS)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A cancelled or failed share gives nothing. A success, with or without a post id, runs the
    /// same reward path, which is limited by FacebookShareShouldReward.
    /// </summary>
    void FacebookShareCallback(IShareResult result)
    {
        Debug.Log("FacebookShareCallback  enter  ");
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
            if (FacebookShareShouldReward()) // can only give rewoard once a day
            {
                _lastShareTime = DateTime.Now;

                // Stored with the current culture's ToString, which Start reads back with
                // DateTime.TryParse.
                PlayerPrefs.SetString(LAST_SHARE_TIME_RECORD, _lastShareTime.ToString());
                PlayerPrefs.Save();

                int reward = 1000;
                UserManager.GetInstance().AddCorns(reward);
                MessageWindow.GetInstance().ShowWarning("Share success. Reward " + reward + " coins! Have fun!");
            }
        }
        else {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
            if (FacebookShareShouldReward()) // can only give rewoard once a day
            {
                _lastShareTime = DateTime.Now;

                PlayerPrefs.SetString(LAST_SHARE_TIME_RECORD, _lastShareTime.ToString());
                PlayerPrefs.Save();

                int reward = 1000;
                UserManager.GetInstance().AddCorns(reward);
                MessageWindow.GetInstance().ShowWarning("Share success. Reward "+reward+" coins! Have fun!");
            }
        }
    }

    /// <summary>
    /// Requires a session. The share text includes the player's current stage from UserManager at
    /// the moment of the click.
    /// </summary>
    public void NotifyShareButtonClicked()
    {
        if (!FB.IsLoggedIn)
        {
            MessageWindow.GetInstance().ShowMessage("Login?", "Login you facebook first, continue?", MessageWindow.MESSAGE_WINDOW_FACEBOOK_LOGIN);
            return;
        }

        Debug.Log("NotifyShareButtonClicked  enter");
        FB.ShareLink(new Uri(GAME_SHARE_URL),
                "Best Jewel Match Game!",
                "I am playing in Super Jewels at level "+UserManager.GetInstance().Stage+". Come and play with me!",
                new Uri(GAME_ICON_PREVIEW_URL),
                FacebookShareCallback);
    }

    /// <summary>
    /// Requires a session like the other share. It uses its own title and text and its own
    /// callback, DailyShareCallback.
    /// </summary>
    public void NotifyShareDailyLife()
    {
        if (!FB.IsLoggedIn)
        {
            MessageWindow.GetInstance().ShowMessage("Login?", "Login you facebook first, continue?", MessageWindow.MESSAGE_WINDOW_FACEBOOK_LOGIN);
            return;
        }

        Debug.Log("NotifyShareDailyLife  enter");
        FB.ShareLink(new Uri(GAME_SHARE_URL),
                "Super Great Yummy Matching Game!",
                "Daily share refill your lives! Play with me now!",
                new Uri(GAME_ICON_PREVIEW_URL),
                DailyShareCallback);
    }

    void DailyShareCallback(IShareResult result)
    {
        
    }

    /// <summary>
    /// Starts the read-permission login only when no session exists, so a click while logged in
    /// does nothing.
    /// </summary>
    public void NotifyLoginButtonClicked()
    {
        Debug.Log("MY_Facebook NotifyLoginButtonClicked  enter");
        if (!FB.IsLoggedIn)
        {
            Debug.Log("MY_Facebook NotifyLoginButtonClicked  call login");
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, LoginCallback);
        }
    }


    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by the result object. On success, the
    /// 2000-coin reward is paid once, as tracked by FacebookLoginRewarded. A second login for
    /// publish permission is then requested, while the rest of this method continues at once with
    /// the current token.
    /// </summary>
    void LoginCallback(ILoginResult result)
    {
        Debug.Log("MY_Facebook LoginCallback  enter  result="+result.ToString());
        if (!FB.IsLoggedIn)
        {
            Debug.Log("MY_Facebook LoginCallback   login failed error="+result.RawResult);
            MessageWindow.GetInstance().ShowWarning("Facebook login failed!");
        }
        else
        {
            Debug.Log("MY_Facebook LoginCallback   login succeed");
            if (!UserRewardManager.GetInstance().FacebookLoginRewarded)
            {
                UserRewardManager.GetInstance().FacebookLoginRewarded = true;
                MessageWindow.GetInstance().ShowWarning("Facebook connection established! Reward 2000 Cash!");
                UserManager.GetInstance().AddCorns(2000);
            }
            else
            {
                MessageWindow.GetInstance().ShowWarning("Facebook connection established!");
            }

            var publishPerms = new List<string>() { "publish_actions" };
            FB.LogInWithPublishPermissions(publishPerms, delegate (ILoginResult loginResult)
            {
                Debug.Log("MY_Facebook call another login for publish_actions");

                if (FB.IsLoggedIn)
                {
                    Debug.Log("MY_Facebook Logged in with ID: " + AccessToken.CurrentAccessToken.UserId + "\nGranted Permissions: "
                    + Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions));

                    // Tries to post only if GetMyScore has already answered, the server score is
                    // below the local stage and no post is flagged as done.
                    if (_haveGotServerScoreFlag && _myServerSideScore < UserManager.GetInstance().Stage && !_postScoreToServerFlag)
                    {
                        PostMyScoreToFacebook(UserManager.GetInstance().Stage);
                    }
                }
                else
                {
                    if (loginResult.Error != null)
                    {
                        Debug.LogError(LOG_PREFIX + loginResult.Error);
                    }
                    Debug.Log("MY_Facebook Not Logged In");
                }


            });
            SaveFacebookToken(AccessToken.CurrentAccessToken.TokenString);
          
            Debug.Log("MY_Facebook LoginCallback  user id="+AccessToken.CurrentAccessToken.UserId);

            // GetPlayerInfo, GetMyScore and GetFriends are all asynchronous, and their callbacks
            // can arrive in any order.
            GetPlayerInfo();
            GetMyScore();

            DataServerManager.GetInstance().Facebook_ID = AccessToken.CurrentAccessToken.UserId;
            DataServerManager.GetInstance().ReadUserDataFromServer();
            DataServerManager.GetInstance().UploadUserData();

            GetFriends();
        }
    }

    /// <summary>
    /// True only with an active session whose token includes the "publish_actions" permission.
    /// </summary>
    public bool HavePublishActions
    {
        private set { }
        get { return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"); }
    }

    bool _gotFacebookNameFlag = false;
    public bool GotFacebookNameFlag
    {
        get { return _gotFacebookNameFlag; }
    }

    public string MyName
    {
        get { return _myName; }
    }

    public string MyFirstName
    {
        get { return _myFirstName; }
    }


    bool _postScoreToServerFlag = false;
    int _postScoreToServerLevel = 0;

    /// <summary>
    /// Set true by GetMyScore when its response contains "data", and reset with _myServerSideScore
    /// when it does not.
    /// </summary>
    bool _haveGotServerScoreFlag = false; //have got my server store?
    int _myServerSideScore = 0;
    /// <summary>
    /// Goes past the guards only when logged in, the server score is known and the given score is
    /// higher. For example, with a server score of 12, 15 passes and 12 returns.
    /// </summary>
    public void PostMyScoreToFacebook(int score)
    {
        Debug.Log("MY_Facebook PostMyScoreToFacebook  enter s score="+score);
        if (!FB.IsLoggedIn)
        {
            Debug.Log("MY_Facebook PostMyScoreToFacebook  FB not login. RETURN");
            return;
        }
        if (!_haveGotServerScoreFlag)
        {
            Debug.Log("MY_Facebook PostMyScoreToFacebook  have NOT retreived server score. RETURN");
            return;
        }
        if (score <= _myServerSideScore)
        {
            Debug.Log("MY_Facebook PostMyScoreToFacebook  server side score > local score. RETURN");
            return;
        }
    }

    /// <summary>
    /// Reads the player's own score entry. A higher server score raises the local stage to match,
    /// and a lower one triggers a post attempt if publish permission is held.
    /// </summary>
    public void GetMyScore()
    {
        Debug.Log("MY_Facebook GetMyScore  enter");
        FB.API("/me/scores?fields=score,user,application", HttpMethod.GET, delegate (IGraphResult result) {
            Debug.Log("MY_Facebook GetMyScore Result: " + result.RawResult);
            // Parse score from result
            
            List<object> scoresList = new List<object>();
            object data;
            if (result.ResultDictionary.TryGetValue("data", out data))
            {
                _haveGotServerScoreFlag = true;

                
                scoresList = (List<object>)data;

                foreach (object score in scoresList)
                {
                    var entry = (Dictionary<string, object>)score;
                    var user = (Dictionary<string, object>)entry["user"];
                    string userId = (string)user["id"];

                    
                    Debug.Log("MY_Facebook GetMyScore user=" + user);
                    Debug.Log("MY_Facebook GetMyScore userId=" + userId);

                    if (string.Equals(userId, AccessToken.CurrentAccessToken.UserId))
                    {
                        int s = GraphUtil.GetScoreFromEntry(entry);
                        Debug.Log("MY_Facebook Local players score on server is "+s);
                        _myServerSideScore = s;
                        // For example, a server score of 20 with local stage 15 sets Stage to 20.
                        // A server score of 15 with local stage 20 tries to post. Equal values
                        // change nothing.
                        if (_myServerSideScore > UserManager.GetInstance().Stage)
                        {
                            MessageWindow.GetInstance().ShowWarning("Have synced your game progress to this device! Have Fun!");
                            UserManager.GetInstance().Stage = _myServerSideScore;
                        }
                        else if(_myServerSideScore < UserManager.GetInstance().Stage)
                        {
                            Debug.Log("MY_Facebook server side score < high score. Try to upload local score to server later");
                            if (HavePublishActions)
                            {
                                PostMyScoreToFacebook(UserManager.GetInstance().Stage);
                            }
                        }
                        
                    }

                }
            }
            else
            {
                // A response without "data" clears the known server score, so
                // PostMyScoreToFacebook refuses until a later GetMyScore succeeds.
                _haveGotServerScoreFlag = false;
                _myServerSideScore = 0;
            }

        });

    }

    public void GetPlayerInfo()
    {
        Debug.Log("MY_Facebook GetPlayerInfo  enter");
        string query = "/me?fields=id,first_name,name,picture.width(120).height(120)";
        FB.API(query, HttpMethod.GET , GetPlayerInfoCallback);
    }

    /// <summary>
    /// A failed profile request logs the player out entirely. Names are updated only when present,
    /// so a missing field keeps the earlier value, which starts empty.
    /// </summary>
    void GetPlayerInfoCallback(IGraphResult result)
    {
        Debug.Log("MY_Facebook GetPlayerInfoCallback"); 

        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            Debug.Log("MY_Facebook GetPlayerInfoCallback    Retrieve facebook profile failed");
            FB.LogOut();
            return;
        }

        Debug.Log(LOG_PREFIX + result.RawResult);

        string val;

        if (Utilities.TryGetValue(result.ResultDictionary, "first_name", out val))
        {
            _myFirstName = val;
            Debug.Log("MY_Facebook GetPlayerInfoCallback  first name=" + val);
        }

        if (Utilities.TryGetValue(result.ResultDictionary, "name", out val))
        {
            _myName = val;
            Debug.Log("MY_Facebook GetPlayerInfoCallback  name=" + val);
        }

        // Saved under the public record keys so other code can read the names later.
        PlayerPrefs.SetString(FACEBOOK_NAME_RECORD, _myName);
        PlayerPrefs.SetString(FACEBOOK_FIRSTNAME_RECORD, _myFirstName);
        PlayerPrefs.Save();

        _gotFacebookNameFlag = true;

        string pictureURL = GraphUtil.DeserializePictureURL(result.ResultDictionary);
        Debug.Log("MY_Facebook GetPlayerInfoCallback  player image url="+pictureURL);
        // The downloaded texture is only checked for null and logged; it is not kept here.
        GraphUtil.LoadImgFromURL(pictureURL, delegate (Texture2D pictureTexture) {
            if (pictureTexture != null)
            {
                Debug.Log("MY_Facebook GetPlayerInfoCallback  got player image");
            }
        });
    }




    #region Player info and query

    public void GetFriends()
    {
        Debug.Log("MY_Facebook GetFriends  enter");
        // Requests up to 100 friends with id, first name and a 128x128 picture, which matches the
        // fields NotifyFriendsLoaded reads.
        String query = "/me/friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
        FB.API(query, HttpMethod.GET,GetFriendsCallback);
    }

    /// <summary>
    /// Even on error, NotifyFriendsLoaded runs over the current friends list, which may hold cached
    /// entries, so scores can still be fetched. On success, the raw JSON is cached, then parsed
    /// into friends.
    /// </summary>
    void GetFriendsCallback(IGraphResult result)
    {
        Debug.Log("MY_Facebook GetFriendsCallback");
        if (result.Error != null)
        {
            Debug.Log("MY_Facebook GetFriendsCallback  error");

            Debug.LogError(result.Error);

            NotifyFriendsLoaded();
            return;
        }
        Debug.Log(LOG_PREFIX + result.RawResult);
        SaveFriendsRecord(result.RawResult);
        DeserializeJSONFriendsEx(result.RawResult);
        NotifyFriendsLoaded();
    }

    void CacheFriends(List<object> newFriends)
    {
        Debug.Log("MY_Facebook CacheFriends  enter");
    }

    public void GetInvitableFriends()
    {
        String query = "/me/invitable_friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
        FB.API(query, HttpMethod.GET, GetInvitableFriendsCallback);
    }

    void GetInvitableFriendsCallback(IGraphResult result)
    {
        Debug.Log("GetInvitableFriendsCallback");

        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        Debug.Log(result.RawResult);
        object temp;
        if (result.ResultDictionary.TryGetValue("data", out temp))
        {
            List<object> invitableFriends = (List<object>)temp;
            CacheFriends(invitableFriends);
        }
    }

    public void NotifyLoadFriendsFromRecord()
    {
        Debug.Log("MY_Facebook NotifyLoadFriendsFromRecord  enter  friends count=" + friends.Count);
        for(int i=0;i<friends.Count;i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            Debug.Log("MY_Facebook Friend name=" + user["first_name"].ToString());

            Dictionary<string, object> picture;
            picture = user["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data;
            data = picture["data"] as Dictionary<string, object>;
            Debug.Log("MY_Facebook Friend picture url=" + data["url"].ToString());

            UserProfileImageManager.GetInstance().LoadFriendImgFromID(user["id"].ToString());

            UserProfileImageManager.GetInstance().SaveFriendName(user["id"].ToString(), user["first_name"].ToString());
        }
        if (friends.Count <= 0)
        {
            Debug.Log("MY_Facebook NotifyFriendsLoaded  No friends loaded...");
            return;
        }
        GetScores();

    }

    /// <summary>
    /// Requests each friend's image and records their first name. Every entry must carry
    /// "first_name", "id" and "picture" → "data" → "url", or the indexers throw.
    /// </summary>
    public void NotifyFriendsLoaded()
    {
        Debug.Log("MY_Facebook NotifyFriendsLoaded  enter  friends count=" + friends.Count);
        for (int i = 0; i < friends.Count; i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            Debug.Log("MY_Facebook Friend name=" + user["first_name"].ToString());

            Dictionary<string, object> picture;
            picture = user["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data;
            data = picture["data"] as Dictionary<string, object>;
            Debug.Log("MY_Facebook Friend picture url=" + data["url"].ToString());

            UserProfileImageManager.GetInstance().LoadFriendImgFromID(user["id"].ToString());

            UserProfileImageManager.GetInstance().SaveFriendName(user["id"].ToString(), user["first_name"].ToString());
        }
        // With no friends, no score request is sent, and the map keeps whatever icons it had.
        if (friends.Count <= 0)
        {
            Debug.Log("MY_Facebook NotifyFriendsLoaded  No friends loaded...");
            return;
        }
        GetScores();
    }

    public int GetFriendsCount()
    {
        return friends.Count;
    }

    /// <summary>
    /// The names come in friends-list order, so index i matches index i of GetFriendsIds and
    /// GetFriendsId(i).
    /// </summary>
    public List<string> GetFriendsNames()
    {
        List<string> names = new List<string>();
        for (int i = 0; i<friends.Count; i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            // Friend entries are fetched with id, first_name and picture.
            names.Add(user["first_name"].ToString());
            Debug.Log("GetFriendsIds  name=" + user["first_name"].ToString());
        }
        return names;
    }

    public List<string> GetFriendsIds()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < friends.Count; i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            names.Add(user["id"].ToString());
            Debug.Log("GetFriendsIds  id=" + user["id"].ToString());
        }
        return names;
    }

    /// <summary>
    /// Returns null for any index outside 0..Count-1 instead of throwing.
    /// </summary>
    public string GetFriendsId(int index)
    {
        if (index<0 || index >=friends.Count)
        {
            return null;
        }
        Dictionary<string, object> user = friends[index] as Dictionary<string, object>;
        return user["id"].ToString();
    }

    /// <summary>
    /// Matches by first name, so every friend sharing that name gets the new id.
    /// </summary>
    public void NotifyParseFriendLoaded(string fid, string fname)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            if (user["first_name"].ToString().Equals(fname))
            {
                user["id"] = fid;
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the first match's first name, or "Name?" when no friend has that
    /// id.
    /// </summary>
    public string GetFriendNameByFacebookId(string id)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            Dictionary<string, object> user = friends[i] as Dictionary<string, object>;
            if (user["id"].ToString().Equals(id))
            {
                return user["first_name"].ToString(); ;
            }
        }
        return "Name?";
    }

    /// <summary>
    /// The id is only logged: every icon in both containers is refreshed, and each must carry a
    /// FriendIconItemScript.
    /// </summary>
    public void NotifyFriendsProfileLoaded(string fid)
    {
        Debug.Log("MY_Facebook NotifyFriendsProfileLoaded  enter  fid="+fid);
     
        GameObject child;
        FriendIconItemScript iconScript;
        for (int i = 0; i < facebookFriendsPlayerIconObj.transform.childCount; i++)
        {
            child = facebookFriendsPlayerIconObj.transform.GetChild(i).gameObject;
            iconScript = (FriendIconItemScript)child.GetComponent(typeof(FriendIconItemScript));
            iconScript.UpdateFriendProfile();
        }

        for (int i = 0; i < facebookFriendsPlayerIconObj2.transform.childCount; i++)
        {
            child = facebookFriendsPlayerIconObj2.transform.GetChild(i).gameObject;
            iconScript = (FriendIconItemScript)child.GetComponent(typeof(FriendIconItemScript));
            iconScript.UpdateFriendProfile();
        }
    }

    public const string FACEBOOK_NAME_RECORD = "MyFacebookNameRecord";
    public const string FACEBOOK_FIRSTNAME_RECORD = "MyFacebookFirstNameRecord";
    /// <summary>
    /// Both stay empty until GetPlayerInfoCallback receives the matching fields.
    /// </summary>
    string _myName = string.Empty;
    string _myFirstName = string.Empty;

    #endregion

}
