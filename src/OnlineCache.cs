/*
 * Static accessors for online profile values persisted through ConvertPlayerPrefToSaveGame, each
 * under its own key, with an empty string or zero as the default. It also packs the highest level
 * and star count of three modes into one long and unpacks them again.
 */
using JsonFx.Json;
using Squadron1943.Network;

public class OnlineCache
{
	public const string ONLINE_CODE = "online_code";
	public const string ONLINE_NAME = "online_name";
	public const string ONLINE_COUNTRY = "online_country";
	public const string ONLINE_FACEBOOKID = "online_facebookId";
	public const string ONLINE_AVATAR = "online_avatar";
	public const string ONLINE_ENDLESS = "online_endless";
	public const string ONLINE_TOKEN = "online_token";
	public const string ONLINE_RANKING = "online_ranking";

	public const string ONLINE_SCORE = "online_score";
	public const string ONLINE_SCORELOCAL = "online_scorelocal";

	public static string Token {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_TOKEN, string.Empty);}
		set { ConvertPlayerPrefToSaveGame.SetString (ONLINE_TOKEN, value);}
	}

	public static string Name {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_NAME, string.Empty);}
		set { ConvertPlayerPrefToSaveGame.SetString (ONLINE_NAME, value);}
	}

	public static string Code {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_CODE, string.Empty);}
		set { ConvertPlayerPrefToSaveGame.SetString (ONLINE_CODE, value);}
	}

	public static string Country {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_COUNTRY, string.Empty);}
		set {ConvertPlayerPrefToSaveGame.SetString (ONLINE_COUNTRY, value);}
	}

	public static string FacebookId {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_FACEBOOKID, string.Empty);}
		set {ConvertPlayerPrefToSaveGame.SetString (ONLINE_FACEBOOKID, value);}
	}

	public static string Avatar {
		get{ return ConvertPlayerPrefToSaveGame.GetString (ONLINE_AVATAR, string.Empty);}
		set {ConvertPlayerPrefToSaveGame.SetString (ONLINE_AVATAR, value);}
	}
	
	public static long EndLess {
		// Stored as text: the setter writes the decimal string and the getter parses it, returning
		// 0 when nothing was saved.
		get{ return long.Parse (ConvertPlayerPrefToSaveGame.GetString (ONLINE_ENDLESS, "0"));}
		set {ConvertPlayerPrefToSaveGame.SetString (ONLINE_ENDLESS, string.Empty + value);}
	}

	public static int Ranking {
		get{ return ConvertPlayerPrefToSaveGame.GetInt (ONLINE_RANKING, 0);}
		set {ConvertPlayerPrefToSaveGame.SetInt (ONLINE_RANKING, value);}
	}

	public static int Score {
		get{ return ConvertPlayerPrefToSaveGame.GetInt (ONLINE_SCORE, 0);}
		set {ConvertPlayerPrefToSaveGame.SetInt (ONLINE_SCORE, value);}
	}

	public static int ScoreLocal {
		get{ return ConvertPlayerPrefToSaveGame.GetInt (ONLINE_SCORELOCAL, 0);}
		set {ConvertPlayerPrefToSaveGame.SetInt (ONLINE_SCORELOCAL, value);}
	}

    public static long LevelValue {
		get {
			int levelNormal = ClientDataCache.LevelHighestNormalMode;
			int levelHard = ClientDataCache.LevelHighestHardMode;
			int levelCrazy = ClientDataCache.LevelHighestCrazyMode;

			int starNormal = ClientDataCache.NumberStarNormal;
			int starHard = ClientDataCache.NumberStarHard;
			int starCrazy = ClientDataCache.NumberStarCrazy;

			// Each of the six values is padded to three digits and concatenated in the order
			// normal, hard, crazy, with the level before the stars. For example, levels 12, 5, 0
			// and stars 30, 9, 0 give "012030005009000000", which parses to 12030005009000000; the
			// leading zero is lost, and LevelValueDecode restores it.
			return long.Parse (
				levelNormal.ToString ().PadLeft (3, '0') +
				starNormal.ToString ().PadLeft (3, '0') +

				levelHard.ToString ().PadLeft (3, '0') +
				starHard.ToString ().PadLeft (3, '0') +

				levelCrazy.ToString ().PadLeft (3, '0') +
				starCrazy.ToString ().PadLeft (3, '0'));
		} 
	}

	/// <summary>
	/// Reverses LevelValue by padding to 18 digits and cutting six three-digit groups. For
	/// 12030005009000000 it returns [12, 30, 5, 9, 0, 0], in the order normal level, normal stars,
	/// hard level, hard stars, crazy level, crazy stars.
	/// </summary>
	public static int[] LevelValueDecode(long levelValue) {
		int[] ret = new int[6];
		string str = levelValue.ToString().PadLeft(18, '0');
		for (int i = 0; i < 6; ++i) {
			ret [i] = int.Parse (str.Substring(3 * i, 3));
		}
		return ret;
	}
}
