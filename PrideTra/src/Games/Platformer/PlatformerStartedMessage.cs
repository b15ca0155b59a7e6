/*
 * Empty IMessage marker; it carries no fields, only its type.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerStartedMessage : IMessage
    {

    }
}
