/*
 * Payload-free message; receivers get only the broadcast sender alongside it.
 */
namespace PrideTra.Messages
{
	public sealed class CloseApplicationMessage : IMessage
	{
		public CloseApplicationMessage()
		{
		}
	}
}
