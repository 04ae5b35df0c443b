using UnityEngine;
using System;

/// <summary>
/// Keeps the game's binary records in PlayerPrefs, each as a Base64 string under its record name.
/// A record never saved reads as an empty array.
/// </summary>
public class DataManager
{
    public static byte[] loadRecord(string recordName)
    {
        string str = PlayerPrefs.GetString(recordName, string.Empty);
        if (str.Equals(string.Empty))
        {
            return new byte[0];
        }
        return Convert.FromBase64String(str);
    }

    public static void saveRecord(string recordName, byte[] data)
    {
        PlayerPrefs.SetString(recordName, Convert.ToBase64String(data));
        PlayerPrefs.Save();
    }
}
