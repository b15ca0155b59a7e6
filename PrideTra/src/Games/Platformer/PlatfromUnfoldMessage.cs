/*
 * Empty message Platform.UnFold broadcasts as the platform opens and becomes tappable.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatfromUnfoldMessage : IMessage
    {
    }
}
