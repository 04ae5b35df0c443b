using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

/// <summary>
/// Lazily created singleton that keeps the player's stage and coins on the data server under the
/// Facebook id. Nothing is sent before the id is set by the Facebook login. A stage read back from
/// the server is taken only when it is higher than the saved one.
/// </summary>
public class DataServerManager
{
    private const string DATA_SERVER_URL = "https://data.example/users/";

    private static DataServerManager _instance;

    public string Facebook_ID;

    private DataServerManager()
    {
    }

    public static DataServerManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataServerManager();
        }
        return _instance;
    }

    public void UploadUserData()
    {
        if (string.IsNullOrEmpty(Facebook_ID))
        {
            return;
        }
        FacebookLeaderboardPannel.GetInstance().StartCoroutine(UploadUserDataCo(Facebook_ID));
    }

    /// <summary>
    /// Sends on the next frame, so a stage or coin change made in this frame (the Stage setter
    /// asks for the upload before it stores the new stage) goes with it.
    /// </summary>
    private IEnumerator UploadUserDataCo(string id)
    {
        yield return null;
        UserData data = new UserData();
        data.id = id;
        data.stage = UserManager.GetInstance().Stage;
        data.coins = UserManager.GetInstance().Corns;
        UnityWebRequest.Put(DATA_SERVER_URL + id, JsonUtility.ToJson(data)).SendWebRequest();
    }

    public void ReadUserDataFromServer()
    {
        if (string.IsNullOrEmpty(Facebook_ID))
        {
            return;
        }
        FacebookLeaderboardPannel.GetInstance().StartCoroutine(ReadUserDataCo(Facebook_ID));
    }

    private IEnumerator ReadUserDataCo(string id)
    {
        UnityWebRequest www = UnityWebRequest.Get(DATA_SERVER_URL + id);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.responseCode != 200)
        {
            Debug.Log("ReadUserDataFromServer  error=" + www.error);
            yield break;
        }
        UserData data = JsonUtility.FromJson<UserData>(www.downloadHandler.text);
        if (data.stage > UserManager.GetInstance().Stage)
        {
            UserManager.GetInstance().Stage = data.stage;
        }
    }

    [System.Serializable]
    private class UserData
    {
        public string id;
        public int stage;
        public int coins;
    }
}
