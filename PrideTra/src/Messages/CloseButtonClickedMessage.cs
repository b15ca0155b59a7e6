/*
 * Payload-free message; its type alone tells listeners what happened.
 */
namespace PrideTra.Messages
{
	public sealed class CloseButtonClickedMessage : IMessage
	{
		public CloseButtonClickedMessage()
		{
		}
	}
}
