using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    /// <summary>
    /// Empty message Stairs.Open broadcasts as the flight folds open.
    /// </summary>
    public sealed class StairsFoldOpenMessage : IMessage
    {
    }
}
