// Stand-in for PlayerPrefsX, an outside utility that saves flags and flag arrays through PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    // An array never saved comes back at the size asked, filled with defaultValue.
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        bool[] array = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
            array[i] = GetBool(key + i, defaultValue);
        return array;
    }

    public static void SetBoolArray(string key, bool[] boolArray)
    {
        for (int i = 0; i < boolArray.Length; i++)
            SetBool(key + i, boolArray[i]);
    }
}
