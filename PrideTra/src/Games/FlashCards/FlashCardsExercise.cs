/*
 * Immutable holder for the single text shown on one flash card.
 */
namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsExercise
	{
		public string Exercise { get; }

		public FlashCardsExercise(string exercise)
		{
			Exercise = exercise;
		}
	}
}
