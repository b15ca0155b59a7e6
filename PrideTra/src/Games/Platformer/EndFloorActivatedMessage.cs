/*
 * Empty IMessage marker with no fields; listeners get nothing beyond the type.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class EndFloorActivatedMessage : IMessage
    {
    }
}
