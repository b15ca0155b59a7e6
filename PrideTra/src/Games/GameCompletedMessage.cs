/*
 * Names the finished game; GameController reacts by ending the game and showing the end screen.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class GameCompletedMessage : IMessage
    {
        public GameNames GameName { get; private set; }

        public GameCompletedMessage(GameNames gameName)
        {
            GameName = gameName;
        }
    }
}
