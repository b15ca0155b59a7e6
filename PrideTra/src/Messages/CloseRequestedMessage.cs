/*
 * Payload-free message; listeners receive nothing but its type and sender.
 */
namespace PrideTra.Messages
{
	public sealed class CloseRequestedMessage : IMessage
	{
		public CloseRequestedMessage()
		{
		}
	}
}
