/*
 * Payload-free message; only its type carries meaning to listeners.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class IntroCameraZoomedInMessage : IMessage
	{
	}
}
