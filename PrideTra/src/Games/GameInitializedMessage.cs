/*
 * Empty message that GameController broadcasts right after InitGame and before LoadContent.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class GameInitializedMessage : IMessage { }
}
