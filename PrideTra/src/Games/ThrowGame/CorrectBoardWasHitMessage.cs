using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
    /// <summary>
    /// Sent by the slot that was hit correctly, so the other slots drop their boards.
    /// </summary>
    public sealed class CorrectBoardWasHitMessage : IMessage
	{
	}
}
