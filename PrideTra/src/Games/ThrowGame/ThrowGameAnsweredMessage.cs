/*
 * Carries whether the chosen answer is correct; the sender is the AnswerSetup that was tapped.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class ThrowGameAnsweredMessage : IMessage
	{
		public bool CorrectlyAnswered { get; private set; }

		public ThrowGameAnsweredMessage(bool correctlyAnswered)
		{
			CorrectlyAnswered = correctlyAnswered;
		}
	}
}
