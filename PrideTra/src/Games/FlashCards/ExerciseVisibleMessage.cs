/*
 * Payload-free message; each arrival restarts the flash cards controller's exercise timer.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class ExerciseVisibleMessage : IMessage
	{
	}
}
