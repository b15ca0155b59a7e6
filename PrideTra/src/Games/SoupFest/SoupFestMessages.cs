/*
 * Declares the messages that SoupFest parts exchange through MessageSystem. Two of them carry
 * data: the exercise for a round and the concept to show next. The rest are empty signals whose
 * type alone says what happened, such as the mole being ready, a container chosen, the board's
 * flight, someone speaking, or a correct or wrong container entered.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class ExerciseStartedMessage : IMessage
    {
        public SoupFestExercise Exercise { get; private set; }
        
        public ExerciseStartedMessage(SoupFestExercise exercise)
        {
            Exercise = exercise;
        }
    }

    public sealed class ConceptStartedMessage : IMessage
    {
        public SoupFestConcept Concept { get; private set; }

        public ConceptStartedMessage(SoupFestConcept concept)
        {
            Concept = concept;
        }
    }

    public sealed class ExerciseCompletedMessage : IMessage
    { }

    public sealed class MoleReadyToThrowMessage : IMessage
    { }
    /// <summary>
    /// Carries no container number; receivers such as QuestionBoard read it from the sender, which
    /// must be the Container.
    /// </summary>
    public sealed class ContainerSelectedMessage : IMessage
    { }
    public sealed class QuestionBoardReleasedMessage : IMessage
    { }
    public sealed class BoardEnteredSoupMessage : IMessage
    { }
    public sealed class CorrectSoupFeedbackDone : IMessage
    { }
    public sealed class SoupSpitsBoardMessage : IMessage
    { }
    public sealed class BoardCaughtByMoleMessage : IMessage
    { }

    public sealed class MoleWalkedOutMessage : IMessage
    { }
    public sealed class MoleStartWalkingOutMessage : IMessage
    { }
    public sealed class MoleStartWalkingInMessage : IMessage
    { }

    public sealed class CorrectContainerEnteredMessage : IMessage
    { }
    public sealed class WrongContainerEnteredMessage : IMessage
    { }

    public sealed class BearStartSpeakingMessage : IMessage
    { }
    public sealed class BearIsDoneSpeakingMessage : IMessage
    { }

    public sealed class MoleStartSpeakingMessage : IMessage
    { }
    public sealed class MoleIsDoneSpeakingMessage : IMessage
    { }
}
