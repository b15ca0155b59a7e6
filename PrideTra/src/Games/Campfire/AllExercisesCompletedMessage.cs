/*
 * Payload-free message the controller sends once NbExercises exercises have been finished.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class AllExercisesCompletedMessage : IMessage
	{
	}
}
