/*
 * Base of server replies. Status and message are decoded into every subclass as inherited public
 * fields, with 0 meaning success and 1 meaning error.
 */
using LanleFen;

namespace Squadron1943.Network
{
	public abstract class SCMessage: IMessage
	{
		public const int SUCCESS = 0;
		public const int ERROR = 1;

		public const string MESSAGE_SUCCESS = "Success";
		public const string MESSAGE_ERROR = "Error";

		public int status;
		public string message;

		public abstract string GetEvent();

        public abstract void OnData();

        public override string ToString()
        {
			return GetType () + ": " + message;
        }
	}
}
