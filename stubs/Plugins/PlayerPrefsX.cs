// Stand-in for the PlayerPrefsX helper (bool arrays kept in PlayerPrefs as a string of 0/1), written from its caller in src/ (GameManager).
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBoolArray(string key, bool[] values)
    {
        char[] c = new char[values.Length];
        for (int i = 0; i < c.Length; i++) c[i] = values[i] ? '1' : '0';
        PlayerPrefs.SetString(key, new string(c));
        return true;
    }

    // Nothing stored: an empty array.
    public static bool[] GetBoolArray(string key)
    {
        return GetBoolArray(key, false, 0);
    }

    // Nothing stored: an array of defaultSize filled with defaultValue.
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        string s = PlayerPrefs.GetString(key, null);
        bool[] r = new bool[s == null ? defaultSize : s.Length];
        for (int i = 0; i < r.Length; i++) r[i] = s == null ? defaultValue : s[i] == '1';
        return r;
    }
}
