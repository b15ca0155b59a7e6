/*
 * Message carrying the chosen GameData, set once by the constructor and read-only outside.
 */
using PrideTra.Games;

namespace PrideTra.Messages
{
	public sealed class GameSelectedMessage : IMessage
	{
		public GameData SelectedGame
		{
			get;
			private set;
		}

		public GameSelectedMessage(GameData game)
		{
			SelectedGame = game;
		}
	}
}
