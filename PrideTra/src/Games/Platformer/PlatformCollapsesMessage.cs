using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    /// <summary>
    /// Sent from an animation event when a platform collapses.
    /// </summary>
    public sealed class PlatformCollapsesMessage : IMessage
    {
    }
}
