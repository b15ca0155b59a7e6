/*
 * Carries the chosen speed; the controller sets the exercise duration from it and stores it.
 */
using PrideTra.Messages;

namespace PrideTra.Games.FlashCards
{
	public sealed class GameSpeedChosenMessage : IMessage
	{
		public SpeedName SpeedName { get; }

		public GameSpeedChosenMessage(SpeedName speedName)
		{
			SpeedName = speedName;
		}
	}
}
