/*
 * Payload-free message; listeners learn only that it was broadcast, and by whom.
 */
namespace PrideTra.Messages
{
	public sealed class BookletShowingSceneMessage : IMessage
	{
		public BookletShowingSceneMessage()
		{
		}
	}
}
