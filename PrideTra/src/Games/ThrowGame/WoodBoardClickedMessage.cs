/*
 * Data-free message that AnswerSetup accepts from its own board as choosing that answer.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class WoodBoardClickedMessage : IMessage
	{
	}
}
