/*
 * Base of client messages; Send encodes this object's public fields and emits them under GetEvent
 * through NetManager.
 */
using LanleFen;

namespace Squadron1943.Network
{
	public abstract class CSMessage : IMessage
	{
		public abstract string GetEvent ();

        public void Send()
        {
            NetManager.Instance.Send(GetEvent(), this);
        }
    }
}
