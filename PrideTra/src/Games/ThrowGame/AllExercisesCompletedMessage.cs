/*
 * Data-free message; AnswerSetup handles it by locking its answer and dropping its board.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class AllExercisesCompletedMessage : IMessage
	{
	}
}
