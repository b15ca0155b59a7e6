/*
 * Carries the next exercise from the flash cards controller to every other message listener.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsExerciseCreatedMessage : IMessage
	{
		public FlashCardsExercise Exercise { get; }

		public FlashCardsExerciseCreatedMessage(FlashCardsExercise exercise)
		{
			Exercise = exercise;
		}
	}
}
