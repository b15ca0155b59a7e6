/*
 * Data-free message that ends a throw's feedback and unlocks setups that were not chosen.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class AnswerFeedbackAnimationEnded : IMessage
	{
	}
}
