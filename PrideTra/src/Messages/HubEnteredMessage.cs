/*
 * Payload-free message; only its type and the broadcast sender reach listeners.
 */
namespace PrideTra.Messages
{
	public sealed class HubEnteredMessage : IMessage
	{
		public HubEnteredMessage()
		{
		}
	}
}
