/*
 * Empty IMessage marker; receivers get no data beyond the type itself.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class FloorActivatedMessage : IMessage
    {
    }
}
