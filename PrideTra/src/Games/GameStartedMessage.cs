/*
 * Names the game that GameController broadcasts as started once the instructions are dismissed.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
	public sealed class GameStartedMessage : IMessage
	{
		public GameNames GameName { get; private set; }

		public GameStartedMessage(GameNames gameName)
		{
			GameName = gameName;
		}
	}
}
