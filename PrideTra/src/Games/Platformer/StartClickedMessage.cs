using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    /// <summary>
    /// Empty IMessage marker with no fields; only its type is conveyed.
    /// </summary>
    public sealed class StartClickedMessage : IMessage
    {
    }
}
