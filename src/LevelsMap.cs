using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level map of the menu. Each level keeps a 3-digit objective code per mode (hundreds: the
/// level was cleared, tens: the HP goal, units: the kill goal), one medal per goal met. The map
/// shows the levels of the mode being played, with the character standing on one of them.
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public const int NUMBER_OF_LEVELS = 20;
    public const int NUMBER_OF_MODES = 3;

    /// <summary>The highest unlocked level of the mode last completed or shown on the map.</summary>
    public static int logLevelHighest;
    public static LevelsMap _instance;
    /// <summary>Raised when a level up to the highest unlocked one is clicked.</summary>
    public static event EventHandler<LevelReachedEventArgs> LevelSelected;

    /// <summary>The level points (each with a collider), level 1 first; each point's child 1 is its lock.</summary>
    public Transform[] levels;
    public Transform character;
    public float walkDuration = 1f;

    /// <summary>The highest unlocked level of the current mode, at most the last level.</summary>
    public int LevelHighest { get; private set; }

    private void Awake()
    {
        _instance = this;
        Reset();
    }

    /// <summary>Redraws the map for the current mode: the highest level and the locks.</summary>
    public void Reset()
    {
        logLevelHighest = GetLevelHighest(ShowPopUpChoose.modePlay);
        LevelHighest = Mathf.Min(logLevelHighest, levels.Length);
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].GetChild(1).gameObject.SetActive(i + 1 > LevelHighest);
        }
    }

    /// <summary>A tap lifted on a level point clicks that level.</summary>
    private void Update()
    {
        if (!Input.GetMouseButtonUp(0))
        {
            return;
        }
        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].GetComponent<Collider2D>().OverlapPoint(point))
            {
                ClickLevel(i + 1);
            }
        }
    }

    /// <summary>A map level was clicked; a locked one does nothing.</summary>
    public void ClickLevel(int number)
    {
        if (number <= LevelHighest && LevelSelected != null)
        {
            LevelSelected(this, new LevelReachedEventArgs(number));
        }
    }

    /// <summary>Puts the character on the level at once.</summary>
    public static void GoToLevel(int number)
    {
        _instance.character.DOKill();
        _instance.character.position = _instance.levels[number - 1].position;
    }

    /// <summary>The character walks from where it stands to the level.</summary>
    public void WalkToLevelInternal(int number)
    {
        character.DOKill();
        character.DOMove(levels[Mathf.Min(number, levels.Length) - 1].position, walkDuration);
    }

    public void SetCameraToCharacter()
    {
        var cam = Camera.main.transform;
        cam.position = new Vector3(cam.position.x, character.position.y, cam.position.z);
    }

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
