/*
 * Empty message Platform.Bounce broadcasts when the bear lands on a correct-answer platform.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatfromBouncedMessage : IMessage
    {
    }
}
