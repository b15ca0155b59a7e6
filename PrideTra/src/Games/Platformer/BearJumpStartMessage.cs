/*
 * Empty IMessage marker; its type alone is the signal, with no payload.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class BearJumpStartMessage : IMessage
    {
    }
}
