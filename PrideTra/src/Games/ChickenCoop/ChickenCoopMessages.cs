/*
 * Declares the chicken coop game's MessageSystem messages. Most are empty signals, while three
 * carry data: the Nest whose wrong feedback started, the exercise that began, and whether the
 * all-visible signal is the first of the round.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class ChickSelectedMessage : IMessage {}

    public sealed class WordFormedMessage : IMessage { }

    public sealed class WrongWordMessage : IMessage { }

    public sealed class ChickCorrectFeedbackStartedMessage : IMessage { }

    public sealed class ChickWrongFeedbackStartedMessage : IMessage
    {
        public Nest Nest { get; private set; }

        public ChickWrongFeedbackStartedMessage( Nest nest)
        {
            Nest = nest;
        }
    }

    public sealed class ExerciseStartedMessage : IMessage
    {
        public ChickenCoopExercise Exercise;

        public ExerciseStartedMessage(ChickenCoopExercise exercise)
        {
            Exercise = exercise;
        }
    }

    public sealed class ExerciseCompletedMessage : IMessage { }

    public sealed class ChickAppearingMessage : IMessage { }

    public sealed class ChickenCoopEndedMessage : IMessage { }

    public sealed class AllChicksAreVisibleMessage : IMessage
    {
        public bool IsFirstTimeThisRound { get; private set; }

        /// <summary>
        /// True for the signal after a new exercise's letters appear and false after a wrong word;
        /// AssignmentGiver shows the word prompt only when it is true.
        /// </summary>
        public AllChicksAreVisibleMessage(bool isFirstTimeThisRound)
        {
            IsFirstTimeThisRound = isFirstTimeThisRound;
        }
    }
    
    public sealed class EndSequenceCompletedMessage : IMessage { }
}
