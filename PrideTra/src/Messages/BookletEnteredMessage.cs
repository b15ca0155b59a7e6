/*
 * Payload-free message; subscribers react only to its type and the broadcast sender.
 */
namespace PrideTra.Messages
{
	public sealed class BookletEnteredMessage : IMessage
	{
		public BookletEnteredMessage()
		{
		}
	}
}
