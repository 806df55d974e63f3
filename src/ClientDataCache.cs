/// <summary>
/// The player's saved client-side values, each persisted through ConvertPlayerPrefToSaveGame under
/// its own key.
/// </summary>
public static class ClientDataCache
{
    /// <summary>
    /// Each get reads the store again and each set writes it at once; no value is held here. A key
    /// never saved reads as the default given, which is 0 for the ints unless noted.
    /// </summary>
    public static int CheckShowAds
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckShowAds", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckShowAds", value); }
    }

    public static int RateStore
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("RateStore", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("RateStore", value); }
    }

    /// <summary>
    /// Reads 0 until something sets it.
    /// </summary>
    public static int PassLv1
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("PassLv1", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("PassLv1", value); }
    }

    /// <summary>
    /// The three LevelHighest properties and the three OpenLevel properties below differ only in
    /// their key, and each key equals its property name.
    /// </summary>
    public static int LevelHighestNormalMode
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("LevelHighestNormalMode", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("LevelHighestNormalMode", value); }
    }

    public static int LevelHighestHardMode
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("LevelHighestHardMode", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("LevelHighestHardMode", value); }
    }

    public static int LevelHighestCrazyMode
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("LevelHighestCrazyMode", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("LevelHighestCrazyMode", value); }
    }

    public static int OpenLevelNormal
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("OpenLevelNormal", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("OpenLevelNormal", value); }
    }

    public static int OpenLevelHard
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("OpenLevelHard", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("OpenLevelHard", value); }
    }

    public static int OpenLevelCrazy
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("OpenLevelCrazy", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("OpenLevelCrazy", value); }
    }

    /// <summary>
    /// Listed among Player's paid records, so the host's call command may read it but refuses to
    /// set it.
    /// </summary>
    public static int CheckRemoveAds
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckRemoveAds", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckRemoveAds", value); }
    }

    /// <summary>
    /// Also a paid record, readable through call but not settable.
    /// </summary>
    public static int CheckRemoveIronAds
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckRemoveIronAds", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckRemoveIronAds", value); }
    }

    /// <summary>
    /// This and the next two Button keys are paid records as well. CheckOpenPopUpStarterPack
    /// further down is not, so call can set it.
    /// </summary>
    public static int CheckButtonStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckButtonStarterPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckButtonStarterPack", value); }
    }

    public static int CheckButtonSupperStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckButtonSupperStarterPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckButtonSupperStarterPack", value); }
    }

    public static int CheckButtonMiniStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckButtonMiniStarterPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckButtonMiniStarterPack", value); }
    }

    /// <summary>
    /// A paid record, refused to call's setter.
    /// </summary>
    public static int CheckBuyStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckBuyStarterPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckBuyStarterPack", value); }
    }

    public static int CheckOpenPopUpStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("CheckOpenPopUpStarterPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("CheckOpenPopUpStarterPack", value); }
    }

    /// <summary>
    /// Same 0 default as the other ints.
    /// </summary>
    public static int EnoughMeDalHard
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("EnoughMeDalHard", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("EnoughMeDalHard", value); }
    }

    public static int EnoughMeDalCrazy
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("EnoughMeDalCrazy", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("EnoughMeDalCrazy", value); }
    }

    public static int KeySavePlane
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("KeySavePlane", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("KeySavePlane", value); }
    }

    public static int ActiveWatchAdsFree
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("ActiveWatchAdsFree", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("ActiveWatchAdsFree", value); }
    }

    public static int AutoOpenOnlineReward
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("AutoOpenOnlineReward", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("AutoOpenOnlineReward", value); }
    }

    /// <summary>
    /// A paid record: call refuses to set it.
    /// </summary>
    public static int BuyIAPMax
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("BuyIAPMax", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("BuyIAPMax", value); }
    }

    public static int Day
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("Day", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("Day", value); }
    }

    public static int RandomPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("RandomPack", 0); }
        set { ConvertPlayerPrefToSaveGame.SetInt("RandomPack", value); }
    }

    /// <summary>
    /// The only int here with a nonzero default: a fresh save reads 3 until a value is stored.
    /// </summary>
    public static int NumberFightBoss
    {
        get { return ConvertPlayerPrefToSaveGame.GetInt("NumberFightBoss", 3); }
        set { ConvertPlayerPrefToSaveGame.SetInt("NumberFightBoss", value); }
    }

    /// <summary>
    /// The string properties default to string.Empty and are stored and returned as given, without
    /// parsing here.
    /// </summary>
    public static string DateTimeGetReward
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("DateTimeGetReward", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("DateTimeGetReward", value); }
    }

    public static string DateTimeOpenStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("DateTimeOpenStarterPack", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("DateTimeOpenStarterPack", value); }
    }

    public static string ResetTimeStarterPack
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("ResetTimeStarterPack", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("ResetTimeStarterPack", value); }
    }

    public static string LastDateTime
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("LastDateTime", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("LastDateTime", value); }
    }

    public static string LastDateTimeInGame
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("LastDateTimeInGame", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("LastDateTimeInGame", value); }
    }

    /// <summary>
    /// The key "DaySaleGem" differs from the property name, so renaming the property must keep that
    /// key or earlier saves stop being read.
    /// </summary>
    public static string LastDaySaleGem
    {
        get { return ConvertPlayerPrefToSaveGame.GetString("DaySaleGem", string.Empty); }
        set { ConvertPlayerPrefToSaveGame.SetString("DaySaleGem", value); }
    }

    /// <summary>
    /// The floats default to 0f when no key is saved.
    /// </summary>
    public static float OnlineReward
    {
        get { return ConvertPlayerPrefToSaveGame.GetFloat("OnlineReward", 0f); }
        set { ConvertPlayerPrefToSaveGame.SetFloat("OnlineReward", value); }
    }

    public static float FirstSessionTime
    {
        get { return ConvertPlayerPrefToSaveGame.GetFloat("FirstSessionTime", 0f); }
        set { ConvertPlayerPrefToSaveGame.SetFloat("FirstSessionTime", value); }
    }

    /// <summary>The objective code LevelsMap keeps for the level being played in the current mode.</summary>
    public static int LevelStarCountConst
    {
        // Computed on each read from ShowPopUpChoose's current level and mode. With no setter, a
        // one-argument call fails in reflection's SetValue and Run prints the error.
        get { return LevelsMap.GetLevelCode(ShowPopUpChoose.openLevel, ShowPopUpChoose.modePlay); }
    }

    /// <summary>Medals earned on the level map in each mode.</summary>
    public static int NumberStarNormal
    {
        // Each of the three properties passes its own index, 0, 1 or 2, to LevelsMap and stores
        // nothing.
        get { return LevelsMap.GetTotalMedal(0); }
    }

    public static int NumberStarHard
    {
        get { return LevelsMap.GetTotalMedal(1); }
    }

    public static int NumberStarCrazy
    {
        get { return LevelsMap.GetTotalMedal(2); }
    }

    /// <summary>The achievement tutorial is still due.</summary>
    public static bool FirstAchievementTut()
    {
        // The default of 1 makes a fresh save count as due. Any stored value other than 1 reads as
        // false.
        return ConvertPlayerPrefToSaveGame.GetInt("FirstAchievementTut", 1) == 1;
    }

    /// <summary>The play-time reward slot i: 1 once claimed today.</summary>
    public static int GetClaimRewardX(int i)
    {
        // The key is the prefix plus the number, so i = 2 reads "ClaimRewardX2". Any int works,
        // and -2 gives "ClaimRewardX-2".
        return ConvertPlayerPrefToSaveGame.GetInt("ClaimRewardX" + i, 0);
    }

    public static void SetClaimX(int i, int value)
    {
        // Writes the same key that GetClaimRewardX reads.
        ConvertPlayerPrefToSaveGame.SetInt("ClaimRewardX" + i, value);
    }

    /// <summary>The saved time of a sale offer, kept under the offer's own id.</summary>
    public static string GetLastTimeWithId(string id)
    {
        // The id is the key itself, so an id equal to one of the names above would address that
        // same entry.
        return ConvertPlayerPrefToSaveGame.GetString(id, string.Empty);
    }

    public static void SetLastTimeWithId(string id, string value)
    {
        // Writes under the raw id that GetLastTimeWithId reads.
        ConvertPlayerPrefToSaveGame.SetString(id, value);
    }
}
