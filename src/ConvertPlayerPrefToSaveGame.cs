using BayatGames.SaveGamePro;

/// <summary>
/// PlayerPrefs-style access over Save Game Pro: each key is a SaveGame key of its own, so
/// HasKey(key) and SaveGame.Exists(key) agree.
/// </summary>
public static class ConvertPlayerPrefToSaveGame
{
    public static bool HasKey(string key)
    {
        return SaveGame.Exists(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return SaveGame.Load<int>(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        SaveGame.Save<int>(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return SaveGame.Load<float>(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        SaveGame.Save<float>(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return SaveGame.Load<string>(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        SaveGame.Save<string>(key, value);
    }

    public static void DeleteKey(string key)
    {
        SaveGame.Delete(key);
    }
}
