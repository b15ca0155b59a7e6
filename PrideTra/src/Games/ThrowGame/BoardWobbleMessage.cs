using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	/// <summary>
	/// Marks a wrong board wobbling. The audio handler plays the hit sound for it.
	/// </summary>
	public sealed class BoardWobbleMessage : IMessage
	{
	}
}
