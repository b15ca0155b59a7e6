/*
 * Names the game that GameController is about to restart; it is broadcast just before the restart
 * call.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class PlayAgainMessage : IMessage
    {
        public GameNames GameName { get; private set; }

        public PlayAgainMessage(GameNames gameName)
        {
            GameName = gameName;
        }
    }
}
