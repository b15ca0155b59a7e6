/*
 * Payload-free message; UIController clears its message-box override state when it arrives.
 */
namespace PrideTra.Messages
{
	public sealed class MessageBoxQueueEndedMessage : IMessage
	{
		public MessageBoxQueueEndedMessage()
		{
		}
	}
}
