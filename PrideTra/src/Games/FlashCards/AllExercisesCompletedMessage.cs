/*
 * Payload-free message the flash cards controller broadcasts to everyone after its final timed
 * exercise.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class AllExercisesCompletedMessage : IMessage
	{
	}
}
