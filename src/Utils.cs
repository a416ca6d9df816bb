/*
 * Stateless helpers used across the UI. The only state is the coroutine host, which Init creates
 * and keeps across scene loads, so StartConroutine needs Init to have run first. The phone and
 * password checks report failure through an AlertBox tip unless showTip is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using cfg;

public static class Utils
{
    public delegate void VoidDelegate();

    class CoroutineHost : MonoBehaviour { }

    static MonoBehaviour host;

    static readonly Dictionary<int, string> strings = new Dictionary<int, string>
    {
        { 99, "天" }, { 100, "小时" }, { 123, "分钟" },
    };

    public static void Init()
    {
        GameObject go = new GameObject("Utils");
        // Keeps the host, and the coroutines on it, alive through scene changes.
        UnityEngine.Object.DontDestroyOnLoad(go);
        host = go.AddComponent<CoroutineHost>();
    }

    public static void StartConroutine(IEnumerator routine)
    {
        host.StartCoroutine(routine);
    }

    public static string GetString(int id)
    {
        string s;
        // An unknown id gives an empty string rather than throwing, and the formatting overload
        // then formats that empty string.
        return strings.TryGetValue(id, out s) ? s : string.Empty;
    }

    public static string GetString(int id, params object[] args)
    {
        return string.Format(GetString(id), args);
    }

    /// <summary>
    /// Sign of a - b over dot-separated numbers; a missing part counts as 0, and "" is older than any version.
    /// </summary>
    public static int CompareVersion(string a, string b)
    {
        if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            return (string.IsNullOrEmpty(a) ? 0 : 1) - (string.IsNullOrEmpty(b) ? 0 : 1);
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            int na = 0, nb = 0;
            // Non-numeric parts parse as 0 and missing parts stay 0. So "1.2" equals "1.2.0", and
            // "1.10" is newer than "1.9".
            if (i < pa.Length) int.TryParse(pa[i], out na);
            if (i < pb.Length) int.TryParse(pb[i], out nb);
            if (na != nb)
                return na > nb ? 1 : -1;
        }
        return 0;
    }

    // Rules: a phone number is 11 digits starting with 1; a password is 6 to 16 characters.
    public static bool CheckPhoneNum(string s, bool showTip = true)
    {
        bool ok = s != null && s.Length == 11 && s[0] == '1';
        // The digit loop runs only if the length and first digit passed, and it stops at the first
        // non-digit.
        for (int i = 0; ok && i < s.Length; i++)
            ok = s[i] >= '0' && s[i] <= '9';
        if (!ok && showTip)
            AlertBox.Show(Consts.TIP_PHONE_NUMBER_FORMAT_ERROR);
        return ok;
    }

    public static bool CheckPassword(string s, bool showTip = true)
    {
        // Length counts UTF-16 characters; the characters themselves are not checked.
        bool ok = s != null && s.Length >= 6 && s.Length <= 16;
        if (!ok && showTip)
            AlertBox.Show(Consts.TIP_PASSWORD_FORMAT_ERROR);
        return ok;
    }

    public static bool IsClassNameValid(string name)
    {
        return !string.IsNullOrEmpty(name);
    }

    public static void SavePrefs(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static string GetPrefs(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public static string GetPersistentDataPath(string rel)
    {
        return Application.persistentDataPath + "/" + rel;
    }

    public static string GetPersistentDataPathForWWW(string rel)
    {
        // Builds a full path with the file scheme, the form WWW takes for local files.
        return "file://" + Path.GetFullPath(GetPersistentDataPath(rel));
    }

    public static string GetStreamingAssetPath(string rel)
    {
        return Application.streamingAssetsPath + "/" + rel;
    }

    public static string GetStreamingAssetPathForWWW(string rel)
    {
        return "file://" + Path.GetFullPath(GetStreamingAssetPath(rel));
    }

    public static string ConvertJavaTime(long seconds)
    {
        // Takes seconds since the Unix epoch and shows them in the device's local time zone.
        return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    }
}
