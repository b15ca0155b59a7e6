/*
 * Carries the question that starts an exercise; the answer container and the question board read
 * it.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class StartThrowGameExerciseMessage : IMessage
	{
		public ThrowGameQuestion Question { get; private set; }

		public StartThrowGameExerciseMessage(ThrowGameQuestion question)
		{
			Question = question;
		}
	}
}
