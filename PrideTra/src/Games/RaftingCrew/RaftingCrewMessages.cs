/*
 * Defines the message types sent through MessageSystem to coordinate the rafting game's
 * components. Most carry no data and only signal that an event happened. A few carry the exercise,
 * the mouse involved, column indices or a landing position.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
	public sealed class ExerciseStartedMessage : IMessage
	{
        /// <summary>
        /// Broadcast by the controller at game start. ShoreController takes the answer list from
        /// it.
        /// </summary>
        public RaftingCrewExercise Exercise { get; private set; }
	    
		public ExerciseStartedMessage(RaftingCrewExercise exercise)
		{
		    Exercise = exercise;
		}
	}

    /// <summary>
    /// Broadcast by ShoreController at the start of each question. The controller returns to
    /// PickingMouse and the ship's sail loop fades out.
    /// </summary>
    public sealed class QuestionStartedMessage : IMessage
    {
    }
    
    /// <summary>
    /// Each one moves ShoreController to the next question or, after the last question, makes it
    /// broadcast ExerciseCompletedMessage.
    /// </summary>
    public sealed class ContinueClickedMessage : IMessage
    {
    }

    /// <summary>
    /// Moves the controller to EndSequence and cancels the camera's drop-zone pan.
    /// </summary>
    public sealed class ExerciseCompletedMessage : IMessage
    {
    }

    public sealed class MousePickedUpMessage : IMessage
    {}

    public sealed class MouseDroppedMessage : IMessage
    {}

    public sealed class CameraArrivedAtRaftMessage : IMessage
    {}

    public sealed class MouseArrivedAboveRaftMessage : IMessage
    {
        public Mouse Mouse { get; private set; }

        public MouseArrivedAboveRaftMessage(Mouse mouse)
        {
            Mouse = mouse;
        }
    }

    public sealed class MouseLeftRaftMessage : IMessage
    {
        public Mouse Mouse { get; private set; }

        public MouseLeftRaftMessage(Mouse mouse)
        {
            Mouse = mouse;
        }
    }
	
	/// <summary>
	/// Carries both column indices, so listeners can react to the move without tracking the old
	/// value themselves.
	/// </summary>
	public sealed class DanglingMouseChangedColumnMessage : IMessage
	{
		public int PreviousColumn { get; private set; }

		public int NewColumn { get; private set; }

		public DanglingMouseChangedColumnMessage(int previousColumn, int newColumn)
		{
		    PreviousColumn = previousColumn;
		    NewColumn = newColumn;
		}
	}
	
	public sealed class MouseSelectedForRaftMessage : IMessage
    {}
    
    public sealed class MouseLandedOnRaftMessage : IMessage
    {}
    
    public sealed class MouseLandedInWaterMessage : IMessage
    {}
    
    public sealed class MouseReleasedAboveWaterMessage : IMessage
    {}

    public sealed class MouseReleasedAboveShoreMessage : IMessage
    {}

    /// <summary>
    /// The camera pans toward the drop zone on this message unless a story is being read.
    /// MouseLeftDropZoneMessage pans it back.
    /// </summary>
    public sealed class MouseArrivedInDropZoneMessage : IMessage
    {}

    public sealed class MouseLeftDropZoneMessage : IMessage
    {}

    /// <summary>
    /// Broadcast to all listeners by ShoreController when a collider with a Mouse component enters
    /// its trigger.
    /// </summary>
    public sealed class MouseArrivedAboveWaterMessage : IMessage
    {
        public Mouse Mouse { get; private set; }

        public MouseArrivedAboveWaterMessage(Mouse mouse)
        {
            Mouse = mouse;
        }
    }

    /// <summary>
    /// Besides carrying the landing position, it also makes the camera remove its panning
    /// component.
    /// </summary>
    public sealed class BoatHitsIslandMessage : IMessage
    {
        public Vector3 LandPosition { get; private set; }

        public BoatHitsIslandMessage(Vector3 landPosition)
        {
            LandPosition = landPosition;
        }
    }

    public sealed class MouseArrivedOnIslandMessage : IMessage
    {
        public Mouse Mouse { get; private set; }

        public MouseArrivedOnIslandMessage(Mouse mouse)
        {
            Mouse = mouse;
        }
    }

	/// <summary>
	/// Opens the treasure chest if its lid is still in the closed pose.
	/// </summary>
	public sealed class MouseReadyToPartyMessage : IMessage
	{}

    public sealed class ChestStartedOpeningMessage : IMessage
    {}

    public sealed class ChestOpenedMessage : IMessage
    {}

    public sealed class SwimmingMouseReachedShoreMessage : IMessage
    {}
}
