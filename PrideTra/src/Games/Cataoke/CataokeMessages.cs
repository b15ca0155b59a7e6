using PrideTra.Messages;

namespace PrideTra.Games.Cataoke
{
	/// <summary>Message that is broadcast when a new exercise is started.</summary>
	public sealed class ExerciseStartedMessage : IMessage
    {
	    /// <summary>The exercise that was started.</summary>
	    public CataokeExercise Exercise { get; private set; }

        /// <summary>Create a new ExerciseStartedMessage.</summary>
        /// <param name="exercise">Started exercise.</param>
        public ExerciseStartedMessage(CataokeExercise exercise)
        {
            // Only the exercise reference is kept; later readers see whatever state the exercise
            // object has then.
            Exercise = exercise;
        }
    }

    /// <summary>Message that is broadcast when a clickable answer has a correct answer.</summary>
    public sealed class CorrectBoardAnswerMessage : IMessage { }

    /// <summary>Message that is broadcast when a wrong answer is given by a clickable answer board.</summary>
    public sealed class WrongBoardAnswerMessage : IMessage { }

    /// <summary>Message that is broadcast when feedback due to correct answer from a cat has ended.</summary>
    public sealed class CorrectCatFeedbackEndedMessage : IMessage { }

    /// <summary>Message that is broadcast when all cats are done with their feedback when go to correct state.</summary>
    public sealed class AllCorrectAnswersGivenMessage : IMessage { }

    /// <summary>Message that is broadcast when feedback due to wrong answer from a cat has ended.</summary>
    public sealed class WrongCatFeedbackEndedMessage : IMessage { }

    /// <summary>Message that is broadcast when the correct word is clicked on the cataoke screen.</summary>
    public sealed class CorrectWordClickedMessage : IMessage { }

    /// <summary>Message that is broadcast when a wrong word is clicked on the cataoke screen.</summary>
    public sealed class WrongWordClickedMessage : IMessage { }

    /// <summary>Message that is broadcast when a question has started.</summary>
    public sealed class QuestionStartedMessage : IMessage { }

    /// <summary>Message that is broadcast when a question has been completed.</summary>
    public sealed class QuestionCompletedMessage : IMessage { }

    /// <summary>Message that is broadcast when an exercise has been completed.</summary>
    public sealed class ExerciseCompletedMessage : IMessage { }

    /// <summary>Message that is broadcast when the cats start displaying their screen feedback.</summary>
    public sealed class AllCatsFeedbackStartedMessage : IMessage { }

    /// <summary>Message that is broadcast when the cats are done displaying their screen feedback.</summary>
    public sealed class AllCatsFeedbackEndedMessage : IMessage { }

    /// <summary>Message that is broadcast when the camera is starting to move.</summary>
    public sealed class CameraMoveStartedMessage : IMessage { }

    /// <summary>Message that is broadcast when the camera is done moving.</summary>
    public sealed class CameraMoveCompletedMessage : IMessage { }

    /// <summary>Message that is broadcast when all exercises are completed.</summary>
    public sealed class AllExercisesCompletedMessage : IMessage { }

    /// <summary>Message that is broadcast when all the answer boards on stage are down at the end of a question.</summary>
    public sealed class AnswerBoardEndOfQuestionAnimDone : IMessage { }

    /// <summary>Message that is broadcast when a cataoke exercise board is clicked.</summary>
    public sealed class BoardClickedMessage : IMessage { }

    /// <summary>Message that is broadcast when the last exercise has ended and the screen is ready for the end sequence.</summary>
    public sealed class ReadyForEndSequenceMessage : IMessage { }
    
    /// <summary>Cataoke message</summary>
    public sealed class LowerAnswerBoard : IMessage { }
    
    /// <summary>Cataoke message</summary>
    public sealed class RaiseAnswerBoard : IMessage { }
}
