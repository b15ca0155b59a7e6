/*
 * Data-free message sent when a throw starts; it locks every answer and starts the throw sounds.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class AnswerFeedbackAnimationStarted : IMessage
	{
	}
}
