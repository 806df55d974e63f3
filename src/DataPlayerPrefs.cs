/*
 * Groups five public static string fields that hold key names, so other code can share one
 * spelling of each key.
 */
using UnityEngine;

public class DataPlayerPrefs
{
    public static string ID_PLAYER = "IDPLAYER";

    public static string KEY_TOP = "KeyTop";

    public static string KEY_LEVELCUR = "LevelCur";

	public static  string KEY_CHOOSE = "KEY_CHOOSE";

	public static  string KEY_SESSIONPLAY = "KEY_SESSIONPLAY";
}
