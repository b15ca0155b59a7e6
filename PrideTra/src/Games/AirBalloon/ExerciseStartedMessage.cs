/*
 * Carries the generated exercise list from the controller to the character manager; the list
 * reference is stored as given.
 */
using System.Collections.Generic;
using PrideTra.Messages;

namespace PrideTra.Games.AirBalloon
{
    public sealed class ExerciseStartedMessage : IMessage
    {
        public List<AirBalloonExercise> Exercises { get; private set; }

        public ExerciseStartedMessage(List<AirBalloonExercise> exercises)
        {
            Exercises = exercises;
        }
    }
}
