/*
 * Empty message from the end screen; GameController answers it by restarting the game.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class PlayAgainButtonClicked : IMessage { }
}
