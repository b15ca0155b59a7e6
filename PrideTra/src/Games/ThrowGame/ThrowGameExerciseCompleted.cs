/*
 * Data-free message that AnswerSetupContainer sends once a correct answer's feedback has ended.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class ThrowGameExerciseCompleted : IMessage
	{
	}
}
