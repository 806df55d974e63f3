/*
 * Socket event names; a request and its reply return the same constant, as CSGetToken and
 * SCGetToken do with GET_TOKEN.
 */
namespace Squadron1943.Network
{
	public class Events
	{
		/// <summary>
		/// Ping and pong differ: CSPing emits on PING, while SCPong listens on PONG.
		/// </summary>
		public const string PING = "ping_";
		public const string PONG = "pong_";
		public const string GET_TOKEN = "get_token";
		public const string VALIDATE_TOKEN = "validate_token";
		public const string UPDATE_PLAYER = "update_player";
		public const string LOCAL_LEVEL_VALUE = "local_level_value";
		public const string LEADERBOARD = "leaderboard";
		public const string ENDLESS_SCORE = "endless_score";

		public const string FACEBOOK_CONNECT = "facebook_connect";
		public const string FACEBOOK_FRIENDS = "facebook_friends";
	}
}
