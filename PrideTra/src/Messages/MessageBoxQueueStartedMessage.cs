/*
 * Payload-free message; UIController forces the MessageBox view state when it arrives.
 */
namespace PrideTra.Messages
{
	public sealed class MessageBoxQueueStartedMessage : IMessage
	{
		public MessageBoxQueueStartedMessage()
		{
		}
	}
}
