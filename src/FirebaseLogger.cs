/*
 * Static wrappers around Firebase Analytics that send game events and user properties for levels,
 * rewarded videos, fullscreen ads, currency, upgrades, purchases, session length and notification
 * clicks. Integer levels mostly go through FormatLevelName, so every label has the same prefix and
 * at least four digits. The integer-level LogLevelStart stores a start time in the shared timeLog,
 * and LogLevelComplete or LogLevelFail later consume that entry through LogLevelStatus to report
 * play time, so a start call must come first for a real duration. The overloads taking a mode name
 * form a separate family that keeps no timing and labels levels with three-digit padding.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;


public class FirebaseLogger	{
	#region Constants EVENT

	/// <summary>
	/// Event names sent as the first argument of FirebaseAnalytics.LogEvent; they are plain static
	/// fields read at each call, so any reassignment changes the names sent from then on.
	/// </summary>
	public static string 	EVENT_USER_BUY_IAP				= "buy_iap_event";
	public static string 	EVENT_BUTTON_CLICK				= "button_click_event";
	public static string 	EVENT_COIN_CHANGE				= "coin_change_event";
	public static string 	EVENT_UPGRADE_ACTION				= "upgrade_event";

	public static string 	EVENT_SHOW_VIDEO				= "video_show_event";
	public static string 	EVENT_COMPLETE_VIDEO				= "video_complete_event";
	public static string 	EVENT_CANCEL_VIDEO				= "video_cancel_event";

	public static string 	EVENT_LEVEL_START				= "level_start_event";
	public static string 	EVENT_LEVEL_COMPLETE				= "level_complete_event";
	public static string 	EVENT_LEVEL_FAIL				= "level_fail_event";
	public static string 	EVENT_LEVEL_GAME_MODE			= "level_game_mode_event";

	public static string 	EVENT_SHOW_FULLSCREEN_ADS			= "fullscreen_show_event";

	/// <summary>
	/// Prepended by FormatLevelName to the zero-padded number, giving labels such as "level_0007".
	/// </summary>
	public static string 	LEVEL_PREFIX = "level_";

	#endregion

	#region Constants PARAM

	/// <summary>
	/// Parameter keys attached to the events above; each key pairs with one value in a Parameter
	/// array.
	/// </summary>
	public static string		PARAM_IAP_PACK_NAME				= "iap_pack_name_param";
	public static string		PARAM_IAP_PACK_VALUE			= "iap_pack_value_param";

	public static string		PARAM_SCREEN_NAME				= "screen_name_param";

	public static string		PARAM_LEVEL_PLAY_TIME			= "level_play_time_param";
	public static string		PARAM_LEVEL_FAIL_POSITION			= "level_fail_position_param";

	public static string		PARAM_ADS_TYPE					= "ads_type_param";
	public static string		PARAM_VIDEO_TYPE				= "video_type_param";
	public static string		PARAM_VIEW_VIDEO_REASON			= "view_video_for_reason_param";

	public static string		PARAM_BUTTON_NAME				= "button_name_param";
	public static string		PARAM_COIN_NAME					= "coin_name_param";
	public static string		PARAM_COIN_CHANGE_AMOUNT			= "coin_change_amount_param";
	public static string		PARAM_COIN_TOTAL_AFTER_CHANGE	= "coin_total_after_change_param";
	public static string		PARAM_COIN_CHANGE_TYPE			= "coin_change_type_param";

	public static string		PARAM_PLAYER_ID					= "player_id_param";
	public static string		PARAM_UPGRADE_NAME				= "upgrade_name_param";
	public static string		PARAM_UPGRADE_VALUE				= "upgrade_value_param";

	#endregion

	#region Constants COIN TYPE

	/// <summary>
	/// Values meant for the coin_change_type argument of LogCoinChange.
	/// </summary>
	public static string 	COIN_CHANGE_TYPE_VIEW_VIDEO			= "view_video_type";
	public static string 	COIN_CHANGE_TYPE_BUY_IAP				= "buy_iap_type";
	public static string 	COIN_CHANGE_TYPE_FIRST_TIME			= "first_time_type";
	public static string 	COIN_CHANGE_TYPE_ACHIEVEMENT			= "achievement_type";
	public static string 	COIN_CHANGE_TYPE_DAILY_LOGIN			= "daily_login_type";

	#endregion

	#region Static Functions

	/// <summary>
	/// Records the start moment and reports the start. Restarting the same level overwrites the
	/// earlier time, so a later complete or fail measures from the most recent start.
	/// </summary>
	public static void LogLevelStart( int level, int game_mode = 0 ) {
		string levelFullName = FormatLevelName( level );
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		// Dictionary.Add throws when the key already exists, so any old entry for this level is
		// removed first.
		timeLog.Remove( levelFullName );
		timeLog.Add( levelFullName, realtimeSinceStartup );
		// The game mode travels under the EVENT_LEVEL_GAME_MODE string used as a parameter key,
		// matching the key LogLevelStatus uses.
		FirebaseAnalytics.LogEvent( EVENT_LEVEL_START, new Parameter[] { new Parameter( FirebaseAnalytics.ParameterLevel, levelFullName ), new Parameter( EVENT_LEVEL_GAME_MODE, game_mode ) } );
		// The user property keeps only the latest started level, overwritten on each call.
		FirebaseAnalytics.SetUserProperty( EVENT_LEVEL_START, levelFullName );
	}

	/// <summary>
	/// Sends three things in order: the timed complete event, Firebase's built-in level-up event
	/// with the raw integer level rather than the padded label, and a user property holding the
	/// last completed level.
	/// </summary>
	public static void LogLevelComplete( int level, int game_mode = 0 ) {
		string levelFullName = FormatLevelName( level );
		// The null position makes LogLevelStatus pick the branch without a fail-position
		// parameter; this call also removes the level's timeLog entry, so a second completion
		// without a new start reports -1.
		LogLevelStatus( level, EVENT_LEVEL_COMPLETE, null, game_mode );
		FirebaseAnalytics.LogEvent( FirebaseAnalytics.EventLevelUp, new Parameter[] { new Parameter( FirebaseAnalytics.ParameterLevel, level ) } );
		FirebaseAnalytics.SetUserProperty( EVENT_LEVEL_COMPLETE, levelFullName );
    }

    /// <summary>
    /// currentPosition is forwarded as the fail position; passing null sends the event without that
    /// parameter, the same shape as a completion.
    /// </summary>
    public static void LogLevelFail( int level, string currentPosition , int game_mode = 0 ) {
		string levelFullName = FormatLevelName( level );
		LogLevelStatus( level, EVENT_LEVEL_FAIL, currentPosition, game_mode );
		FirebaseAnalytics.SetUserProperty( EVENT_LEVEL_FAIL, levelFullName );
	}

	/// <summary>
	/// The three video methods differ only in the event name handed to LogVideoStatus.
	/// </summary>
	public static void LogVideoShowStart( int level, string video_type, string screen_name, string view_for_reason ) {
		LogVideoStatus( EVENT_SHOW_VIDEO, level, video_type, screen_name, view_for_reason );
	}

	public static void LogVideoComplete( int level, string video_type, string screen_name, string view_for_reason ) {
		LogVideoStatus( EVENT_COMPLETE_VIDEO, level, video_type, screen_name, view_for_reason );
	}

	public static void LogVideoCancel( int level, string video_type, string screen_name, string view_for_reason ) {
		LogVideoStatus( EVENT_CANCEL_VIDEO, level, video_type, screen_name, view_for_reason );
	}

	public static void LogButtonClick( string screen_name, string button_name ) {
	}

	/// <summary>
	/// Amount and running total are sent as integers, so a spend can be sent as a negative amount.
	/// </summary>
	public static void LogCoinChange( string coin_name, int coin_change_amount, int coin_total_after_change, string coin_change_type ) {
        FirebaseAnalytics.LogEvent( EVENT_COIN_CHANGE, new Parameter[] { new Parameter( PARAM_COIN_NAME, coin_name ),
            new Parameter( PARAM_COIN_CHANGE_AMOUNT, coin_change_amount ), new Parameter( PARAM_COIN_TOTAL_AFTER_CHANGE, coin_total_after_change ), new Parameter( PARAM_COIN_CHANGE_TYPE, coin_change_type ) } );
	}

	/// <summary>
	/// The level is sent as its formatted label, and the upgrade value as a float.
	/// </summary>
	public static void LogUpgrade( string player_id, string upgrade_name, float upgrade_value, int level ) {
        FirebaseAnalytics.LogEvent( EVENT_UPGRADE_ACTION, new Parameter[] { new Parameter( PARAM_PLAYER_ID, player_id ), new Parameter( PARAM_UPGRADE_NAME, upgrade_name ), 
			new Parameter( PARAM_UPGRADE_VALUE, upgrade_value ), new Parameter( FirebaseAnalytics.ParameterLevel, FormatLevelName( level ) ) } );
	}

	/// <summary>
	/// The pack value is a float and the level its formatted label; StarterPackBuySucces passes
	/// small fixed numbers here.
	/// </summary>
	public static void LogIAP( string iap_pack_name, float iap_pack_value, int level ) {
        FirebaseAnalytics.LogEvent( EVENT_USER_BUY_IAP, new Parameter[] { new Parameter( PARAM_IAP_PACK_NAME, iap_pack_name ), new Parameter( PARAM_IAP_PACK_VALUE, iap_pack_value ), new Parameter( FirebaseAnalytics.ParameterLevel, FormatLevelName( level ) ) } );
    }

	public static void LogShowFullScreenAds( string ads_type, string screen_name ) {
        FirebaseAnalytics.LogEvent( EVENT_SHOW_FULLSCREEN_ADS, new Parameter[] { new Parameter( PARAM_SCREEN_NAME, screen_name ), new Parameter( PARAM_ADS_TYPE, ads_type ) } );
    }

	#endregion

	#region Helper Functions

	/// <summary>
	/// Pads the number to at least four digits without cutting longer ones: 7 gives "level_0007",
	/// 12345 gives "level_12345". This label is also the timeLog key, so start and finish must
	/// format the same integer.
	/// </summary>
	public static string FormatLevelName( int level ) {
		string levelFullName = level.ToString();
		levelFullName = LEVEL_PREFIX + levelFullName.PadLeft(4, '0');
		return levelFullName;
	}

	/// <summary>
	/// Shared body for the video events: level label, video type, screen name and reason, always in
	/// that order.
	/// </summary>
	static void LogVideoStatus( string eventName , int level, string video_type, string screen_name, string view_for_reason ) {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, new Parameter[] { new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, FormatLevelName(level)), new Parameter(PARAM_VIDEO_TYPE, video_type), new Parameter(PARAM_SCREEN_NAME, screen_name), new Parameter(PARAM_VIEW_VIDEO_REASON, view_for_reason) });
	}

	/// <summary>
	/// Computes play time as now minus the stored start, in realtimeSinceStartup seconds truncated
	/// to an int. Example: start 12.5, finish 95.9 gives 83.4, sent as 83. With no entry, or a
	/// stored time of 0 or less, -1 is sent and nothing is removed.
	/// </summary>
	static void LogLevelStatus( int level, string eventName, string currentPosition = null, int game_mode = 0) {
		float nowTime = Time.realtimeSinceStartup;
		string levelFullName = FormatLevelName( level );
		float previousTime = - 1;
		bool hasValue = timeLog.TryGetValue( levelFullName, out previousTime );
		float playTime = - 1;
		// A start recorded at exactly time 0 fails the > 0 test and is treated like a missing
		// start.
		if( hasValue && previousTime > 0 ) {
			playTime = nowTime - previousTime;
			// Removing the entry after use makes each start pair with at most one finish.
			timeLog.Remove( levelFullName );
		}

		// Null position selects the completion shape; any non-null string, even empty, adds the
		// fail-position parameter.
		if( currentPosition == null ) {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, new Parameter[] { new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, levelFullName), new Parameter(PARAM_LEVEL_PLAY_TIME, (int)playTime), new Parameter( EVENT_LEVEL_GAME_MODE, game_mode) });
		} else {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, new Parameter[] { new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, levelFullName), new Parameter(PARAM_LEVEL_PLAY_TIME, (int)playTime), new Parameter( PARAM_LEVEL_FAIL_POSITION, currentPosition ), new Parameter(EVENT_LEVEL_GAME_MODE, game_mode) });
        }
	}

	#endregion

	/// <summary>
	/// Shared by all integer-level calls and keyed only by the formatted level, so the same level
	/// number in two game modes shares one entry.
	/// </summary>
	static Dictionary<string, float> timeLog = new Dictionary<string, float>();

	#region PropertyCurrentUserStatus

	/// <summary>
	/// User property names written by the mode-name overloads below.
	/// </summary>
	public static string PROPERTY_CURRENT_USER_STATUS = "PropertyCurrentUserStatus";
	public static string PROPERTY_MAX_LEVEL_STATUS = "PropertyMaxLevelStatus";

	/// <summary>
	/// The event label is mode name, underscore and the unpadded level (for example "story_7"),
	/// while the user properties use ToString("000"), so 7 becomes "007" and 1234 stays "1234".
	/// timeLog is not touched.
	/// </summary>
	public static void LogLevelStart(string mode_name, int currentLevel, int maxLevelInCurrentMode)
	{
		FirebaseAnalytics.LogEvent( "Gameplay_Start", new Parameter[] { new Parameter( "Level", mode_name + "_" + currentLevel ) } );
		FirebaseAnalytics.SetUserProperty( PROPERTY_CURRENT_USER_STATUS, "START_LEVEL_" + currentLevel.ToString ("000"));
		FirebaseAnalytics.SetUserProperty( PROPERTY_MAX_LEVEL_STATUS, "MAX_LEVEL_" + maxLevelInCurrentMode.ToString ("000"));
	}

	/// <summary>
	/// Same shape as the mode-name start overload, with a fail event and a FAIL_ status prefix.
	/// </summary>
	public static void LogLevelFail (string mode_name, int currentLevel, int maxLevelInCurrentMode)
	{
		FirebaseAnalytics.LogEvent( "Gameplay_Fail", new Parameter[] { new Parameter( "Level", mode_name + "_" + currentLevel ) } );
		FirebaseAnalytics.SetUserProperty( PROPERTY_CURRENT_USER_STATUS, "FAIL_LEVEL_" + currentLevel.ToString ("000"));
		FirebaseAnalytics.SetUserProperty( PROPERTY_MAX_LEVEL_STATUS, "MAX_LEVEL_" + maxLevelInCurrentMode.ToString ("000"));
	}

	/// <summary>
	/// Same shape again, with a pass event and a COMPLETE_ status prefix.
	/// </summary>
	public static void LogLevelComplete(string mode_name, int currentLevel, int maxLevelInCurrentMode)
	{
		FirebaseAnalytics.LogEvent( "Gameplay_Pass", new Parameter[] { new Parameter( "Level", mode_name + "_" + currentLevel ) } );
		FirebaseAnalytics.SetUserProperty( PROPERTY_CURRENT_USER_STATUS, "COMPLETE_LEVEL_" + currentLevel.ToString ("000"));
		FirebaseAnalytics.SetUserProperty( PROPERTY_MAX_LEVEL_STATUS, "MAX_LEVEL_" + maxLevelInCurrentMode.ToString ("000"));
	}

	public static void LogLevelManagerDemo(int currentIndex, string nameOfLevelManager)
	{
		FirebaseAnalytics.LogEvent( "Level Manager Demo", new Parameter[] { new Parameter( "Index", currentIndex ), new Parameter( "Name", nameOfLevelManager ) } );
	}

	/// <summary>
	/// Both parameters use the three-digit level; Wave joins the wave name and that level, for
	/// example "boss_012".
	/// </summary>
	public static void LogUserDead (string waveName, int currentLevel)
	{
		FirebaseAnalytics.LogEvent( "Dead", new Parameter[] { new Parameter( "Level", "" + currentLevel.ToString ("000") ), new Parameter( "Wave", waveName + "_" + currentLevel.ToString ("000") ) } );
	}

	#endregion

	#region USER_BUY_I_A_P

	/// <summary>
	/// The event carries only the three-digit maxLevel; the package name is not sent.
	/// </summary>
	public static void LogUserBuyIAP (string iapPackageName, int maxLevel)
	{
		FirebaseAnalytics.LogEvent( "Buy_IAP", new Parameter[] { new Parameter( "Level",	 maxLevel.ToString ("000") ) } );
	}

	public static void LogUserBuyIAPSuccess (string iapPackageName, int maxLevel)
	{
		FirebaseAnalytics.LogEvent( "Buy_IAP_Success", new Parameter[] { new Parameter( "Level",	 maxLevel.ToString ("000") ) } );
	}

	#endregion

	#region FIRST_SESSION_TIME

	public static void LogFirstSessionTime (float timer)
	{
		// Mathf.RoundToInt rounds halves to the even integer, so 12.5 seconds is sent as 12 and
		// 13.5 as 14.
		int time = Mathf.RoundToInt (timer);
		FirebaseAnalytics.LogEvent ("First_Session_Time", new Parameter[] { new Parameter( "Time", time) });
	}

	#endregion

	#region PLAY_TIME

	public static void LogPlayTime (string nameScene, float timer)
	{
		// The scene name is used as the parameter key and the raw float time as its value, so each
		// scene appears under its own key.
		FirebaseAnalytics.LogEvent( "Play_Time", new Parameter[] { new Parameter( nameScene, timer) });
	}

	#endregion
	#region LOCAL_NOTIFY

	public static void LogClickNotication( int id, string content ) {
        // Only this method checks the InitFirebase flag; before initialization the click is
        // dropped rather than logged.
        if (PersistentSingleton<InitFirebase>.Instance.firebaseInitialized)
            FirebaseAnalytics.LogEvent( "Local_Notify", new Parameter[] { new Parameter( "Id", id.ToString() ), new Parameter( "Content", content ) } );
	}

	#endregion
}
