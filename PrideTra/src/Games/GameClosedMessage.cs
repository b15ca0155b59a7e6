/*
 * Empty message that GameController broadcasts to other listeners from its OnDestroy.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class GameClosedMessage : IMessage
    {
    }
}
