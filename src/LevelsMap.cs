using UnityEngine;

/// <summary>
/// The level map of the menu. Each level keeps a 3-digit objective code per mode (hundreds: the
/// level was cleared, tens: the HP goal, units: the kill goal), one medal per goal met.
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public const int NUMBER_OF_LEVELS = 20;
    public const int NUMBER_OF_MODES = 3;

    /// <summary>The highest unlocked level of the mode last completed or shown on the map.</summary>
    public static int logLevelHighest;

    static string CodeKey(int level, int mode)
    {
        return "LevelCode" + mode + "_" + level;
    }

    static string HighestKey(int mode)
    {
        return "LevelHighest" + mode;
    }

    public static int GetLevelCode(int level, int mode)
    {
        return ConvertPlayerPrefToSaveGame.GetInt(CodeKey(level, mode), 0);
    }

    /// <summary>The highest unlocked level of a mode, from 1.</summary>
    public static int GetLevelHighest(int mode)
    {
        return ConvertPlayerPrefToSaveGame.GetInt(HighestKey(mode), 1);
    }

    /// <summary>
    /// Stores the level's objective code for the mode and opens the next level.
    /// </summary>
    public static void CompleteLevel(int level, int code, int mode)
    {
        ConvertPlayerPrefToSaveGame.SetInt(CodeKey(level, mode), code);
        int highest = Mathf.Max(GetLevelHighest(mode), level + 1);
        ConvertPlayerPrefToSaveGame.SetInt(HighestKey(mode), highest);
        logLevelHighest = highest;
    }

    /// <summary>One medal per goal met: the digits of the code added up.</summary>
    public static int GetMedal(int code)
    {
        int medal = 0;
        for (; code > 0; code /= 10)
        {
            medal += code % 10;
        }
        return medal;
    }

    public static int GetTotalMedal(int mode)
    {
        int total = 0;
        for (int level = 1; level <= NUMBER_OF_LEVELS; level++)
        {
            total += GetMedal(GetLevelCode(level, mode));
        }
        return total;
    }

    public static int GetCurrentTotalMedal()
    {
        int total = 0;
        for (int mode = 0; mode < NUMBER_OF_MODES; mode++)
        {
            total += GetTotalMedal(mode);
        }
        return total;
    }
}
