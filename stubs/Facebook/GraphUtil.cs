// Stand-in for GraphUtil, the Graph API helper that the Facebook samples carry: reads a score
// entry, a picture address from a user record, builds a picture query and loads an image from an
// address (through the web stand-in).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GraphUtil
{
    public static int GetScoreFromEntry(object entry) =>
        entry is Dictionary<string, object> d && d.TryGetValue("score", out object score) ? Convert.ToInt32(score) : 0;

    public static string DeserializePictureURL(object userObject)
    {
        if (userObject is IDictionary<string, object> user && user.TryGetValue("picture", out object picture)
            && picture is Dictionary<string, object> p && p.TryGetValue("data", out object data)
            && data is Dictionary<string, object> d && d.TryGetValue("url", out object url))
            return url as string;
        return null;
    }

    public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string query = "/" + facebookID + "/picture";
        var args = new List<string>();
        if (width.HasValue) args.Add("width=" + width);
        if (height.HasValue) args.Add("height=" + height);
        if (type != null) args.Add("type=" + type);
        if (onlyURL) args.Add("redirect=false");
        return args.Count == 0 ? query : query + "?" + string.Join("&", args);
    }

    public static void LoadImgFromURL(string imgURL, Action<Texture2D> callback)
    {
        if (string.IsNullOrEmpty(imgURL))
        {
            callback(null);
            return;
        }
        callback(new WWW(imgURL).texture);
    }
}
