/*
 * Message Tower broadcasts as the bear starts up a flight; it names those Stairs.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class ReachedBottomOfStairsMessage : IMessage
    {
        public Stairs Stairs { get; private set; }
        public ReachedBottomOfStairsMessage(Stairs stairs)
        {
            Stairs = stairs;
        }
    }
}
