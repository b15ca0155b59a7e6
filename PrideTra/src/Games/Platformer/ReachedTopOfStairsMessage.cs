/*
 * Message Stairs broadcasts when the bear lands on its top, naming itself.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class ReachedTopOfStairsMessage : IMessage
    {
        public Stairs Stairs { get; private set; }
        public ReachedTopOfStairsMessage(Stairs stairs)
        {
            Stairs = stairs;
        }
    }
}
