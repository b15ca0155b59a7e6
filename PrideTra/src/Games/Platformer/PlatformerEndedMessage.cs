/*
 * Empty IMessage marker; its type alone conveys the event to listeners.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerEndedMessage : IMessage
    {

    }
}
