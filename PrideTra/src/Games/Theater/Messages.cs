/*
 * Message types passed through the shared message system during the theater game. Most carry no
 * data; the rest carry one value set in the constructor, either an exercise, a character, a pose
 * or an act number. TheaterCharacter reacts to three of them: a photograph sequence start switches
 * its dragging off, a new act switches it back on, and a character selection closes the
 * controllers of characters whose name differs.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Theater
{
    public class ExerciseStartedMessage : IMessage
    {
        public TheaterExercise Exercise { get; private set; }

        public ExerciseStartedMessage(TheaterExercise exercise)
        {
            Exercise = exercise;
        }
    }

    /// <summary>
    /// TheaterCharacter matches this selection by character name, not by reference.
    /// </summary>
    public class CharacterSelectedMessage : IMessage
    {
        public CharacterData Character { get; private set; }

        public CharacterSelectedMessage(CharacterData character)
        {
            Character = character;
        }
    }

    public class RemoveCharacterButtonClickedMessage : IMessage { }
    public class AddCharacterMessage : IMessage { }
    public class FlipCharacterButtonClickedMessage : IMessage { }
    public class PoseSelectedMessage : IMessage
    {
        public PoseData SelectedPose { get; private set; }

        public PoseSelectedMessage(PoseData selectedPose)
        {
            SelectedPose = selectedPose;
        }
    }
    public class CharacterClickedMessage : IMessage{}
    public class NextButtonClickedMessage : IMessage { }
    /// <summary>
    /// Act has a public setter here, as in the other act messages, so it can be changed after
    /// construction.
    /// </summary>
    public class StartPhotographSequenceMessage : IMessage 
    {
        public int Act { get; set; }

        public StartPhotographSequenceMessage(int act)
        {
            Act = act;
        }
    }
    public class PhotographerFlashMessage : IMessage { }
    public class PhotographerDoneMessage : IMessage
    {
        public int Act { get; set; }

        public PhotographerDoneMessage(int act)
        {
            Act = act;
        }
    }
    public class DroppingActBoardMessage : IMessage
    {
        public int Act { get; set; }

        public DroppingActBoardMessage(int act)
        {
            Act = act;
        }
    }
    public class DroppingConclusionBoardMessage : IMessage
    {
        public int Act { get; set; }

        public DroppingConclusionBoardMessage(int act)
        {
            Act = act;
        }
    }
    public class ActIntermissionDoneMessage : IMessage { }
    public class AllPicturesTakenMessage : IMessage { }
    public class NewActStartedMessage : IMessage { }
    public class StoryRecapStarted : IMessage{}
    public class StoryRecapCompletedMessage : IMessage{}
    public class EndButtonClickedMessage : IMessage{}
}
