/*
 * Empty IMessage marker; Tower reacts to it by opening the active floor's stairs.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerExerciseCompletedMessage : IMessage
    {
    }
}
