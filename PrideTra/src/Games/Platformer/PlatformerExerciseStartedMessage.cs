/*
 * Message handing listeners the PlatformerExercise that has just started.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerExerciseStartedMessage : IMessage
    {
        public PlatformerExercise Exercise { get; private set; }

        public PlatformerExerciseStartedMessage(PlatformerExercise exercise)
        {
            Exercise = exercise;
        }
    }
}
