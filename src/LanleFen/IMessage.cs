/*
 * Declares one method through which a message returns its event string.
 */
namespace LanleFen
{
	public interface IMessage
	{
		string GetEvent ();
	}
}
