/*
 * Payload-free message; each arrival makes the flash cards controller present an exercise.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class ExerciseStartTransitionCompletedMessage : IMessage
	{
	}
}
