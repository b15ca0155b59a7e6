/*
 * Carries the newly drawn exercise to all listeners, including the character controller.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class ExerciseStartedMessage : IMessage
	{
		public CampfireExercise Exercise { get; private set; }

		public ExerciseStartedMessage(CampfireExercise exercise)
		{
			Exercise = exercise;
		}
	}
}
