using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	/// <summary>
	/// Sent when a correct board's twist ends, which closes that slot's feedback.
	/// </summary>
	public sealed class BoardTwistEndedMessage : IMessage
	{
	}
}
