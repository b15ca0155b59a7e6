/*
 * Empty message that ExerciseProvider broadcasts after loading its bundle content, which prompts
 * GameController to show instructions.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class ContentLoadedMessage : IMessage{}
}
