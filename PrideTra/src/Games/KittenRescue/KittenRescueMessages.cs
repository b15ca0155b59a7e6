/*
 * Message types exchanged through MessageSystem in this game. Most are empty signals whose type
 * alone carries the meaning. ExerciseStartedMessage carries the exercise the controller drew.
 * CatAnswerInitializedMessage tells a cat whether it holds the correct answer, which CatFloater
 * uses to decide when it falls.
 */
using PrideTra.Messages;

namespace PrideTra.Games.KittenRescue
{
    public sealed class ExerciseStartedMessage : IMessage
    {
        #region Properties

        public KittenRescueExercise Exercise { get; private set; }

        #endregion

        #region Constructor

        public ExerciseStartedMessage(KittenRescueExercise exercise)
        {
            Exercise = exercise;
        }

        #endregion
    }

    public sealed class BalloonClickedMessage : IMessage
    {
    }

    public sealed class CorrectAnswerGivenMessage: IMessage
    {
    }

    public sealed class WrongAnswerGivenMessage : IMessage
    {
    }

    public sealed class BalloonArrivedAtRescueTeamMessage : IMessage
    {
    }

    public sealed class RescueTeamRiseCompleteMessage : IMessage
    {
    }

    public sealed class DeflatingBalloonMessage : IMessage
    {
    }

    public sealed class AllExercisesCompletedMessage : IMessage
    {
    }
    public sealed class BalloonStoppedFlodderingMessage : IMessage
    {
    }

    public sealed class CatAnswerInitializedMessage : IMessage
    {
        #region Properties
        /// <summary>
        /// Get-only, fixed by the constructor.
        /// </summary>
        public bool IsCorrect { get; }
        #endregion

        #region Constructor

        public CatAnswerInitializedMessage(bool isCorrect)
        {
            IsCorrect = isCorrect;
        }
        #endregion
    }
}
