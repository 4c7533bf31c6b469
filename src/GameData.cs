using UnityEngine;

public static class GameData
{
    // The car's saved settings, such as "Color", are kept in PlayerPrefs.
    public static string GetCarSpec(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
}
