// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: logging in takes the user in
// graph.facebook.com/me under the web folder (GAME_WEB_DIR) with the permissions asked for, and
// fails where there is none; the session (user id, permissions) is kept in facebook-session under
// GAME_DATA_DIR until logging out, and FB.Init brings it back while /me still answers that id,
// then calls back on the next frame; FB.API answers a query from the file at
// its path there (JSON as RawResult and ResultDictionary, a picture as Texture), an error result
// when missing; ShareLink and AppInvite succeed with a new post id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public ICollection<string> Permissions { get; internal set; }
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(IEnumerable<string> list) => list == null ? "" : string.Join(",", list);
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
        {
            if (dictionary != null && dictionary.TryGetValue(key, out object o) && o is T t)
            {
                value = t;
                return true;
            }
            value = default;
            return false;
        }
    }

    public static class FB
    {
        static int posts;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        static string SessionFile => Path.Combine(PlayerPrefs.DataFolder, "facebook-session");

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (File.Exists(SessionFile))
            {
                string[] session = File.ReadAllLines(SessionFile);
                Result me = Query("/me");
                if (me.Error == null && me.ResultDictionary.TryGetValue("id", out object id) && (string)id == session[0])
                    AccessToken.CurrentAccessToken = new AccessToken { UserId = session[0], TokenString = Guid.NewGuid().ToString("N"), Permissions = session[1].Split(',').ToList() };
            }
            Engine.coroutines.Add(new Coroutine(null, NextFrame(onInitComplete)));
        }

        static System.Collections.IEnumerator NextFrame(InitDelegate onInitComplete)
        {
            yield return null;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result me = Query("/me");
            if (me.Error == null && me.ResultDictionary.TryGetValue("id", out object id))
            {
                IEnumerable<string> held = AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>();
                AccessToken.CurrentAccessToken = new AccessToken
                {
                    UserId = (string)id,
                    TokenString = Guid.NewGuid().ToString("N"),
                    Permissions = held.Union(permissions).ToList(),
                };
                File.WriteAllLines(SessionFile, new[] { (string)id, Utilities.ToCommaSeparateList(AccessToken.CurrentAccessToken.Permissions) });
                me = new Result { RawResult = me.RawResult, ResultDictionary = me.ResultDictionary, AccessToken = AccessToken.CurrentAccessToken };
            }
            else me = new Result { Error = "Login failed: no user", Cancelled = true };
            callback?.Invoke(me);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(SessionFile);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) =>
            callback?.Invoke(Query(query));

        static Result Query(string query)
        {
            byte[] body = Web.Get("https://graph.facebook.com/" + query.TrimStart('/'), out long status, out string error);
            if (status != 200) return new Result { Error = error };
            var result = new Result { RawResult = System.Text.Encoding.UTF8.GetString(body) };
            var texture = new Texture2D(2, 2);
            if (texture.LoadImage(body)) result.Texture = texture;
            else result.ResultDictionary = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object> ?? new Dictionary<string, object>();
            return result;
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            posts++;
            callback?.Invoke(new Result { PostId = "post-" + posts, RawResult = "{}" });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("Facebook app invite sent: " + appLinkUrl);
                callback?.Invoke(new Result { RawResult = "{\"didComplete\":true}" });
            }
        }
    }
}
