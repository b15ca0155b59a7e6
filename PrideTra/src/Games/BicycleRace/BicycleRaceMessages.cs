/*
 * Message types exchanged over MessageSystem between the race controller, the peloton, the audio
 * handler, the crash object and draggable riders. Most carry no data, so receiving the type is the
 * whole signal. ExerciseStartedMessage carries the exercise to show, and RiderColumnChangedMessage
 * carries two column indices.
 */
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace {
	public sealed class ExerciseStartedMessage : IMessage {
		public BicycleRaceExercise Exercise { get; private set; }
		
		public ExerciseStartedMessage(BicycleRaceExercise exercise) {
			Exercise = exercise;
		}
	}

	public sealed class ValidateButtonClickedMessage : IMessage {}

	public sealed class CorrectAnswerGivenMessage : IMessage {}

	public sealed class WrongAnswerGivenMessage : IMessage {}


	public sealed class CollisionStartedMessage : IMessage {}

	public sealed class RidersBackInActionMessage : IMessage {}

	public sealed class CollisionCompleteMessage : IMessage {}


	public sealed class ExerciseCompletedMessage : IMessage {}

	public sealed class AllExercisesCompletedMessage : IMessage {}

	public sealed class ArchPassedMessage : IMessage {}

	public sealed class FinalArchPassedMessage : IMessage {}

	public sealed class RaceFinishedMessage : IMessage {}

	public sealed class SprintFinishedMessage : IMessage {}


	/// <summary>
	/// Peleton uses both values as indices into its column-ordered rider list and swaps the two
	/// riders found there.
	/// </summary>
	public sealed class RiderColumnChangedMessage : IMessage {
		public int PreviousColumn { get; private set; }
		public int NewColumn { get; private set; }
		public RiderColumnChangedMessage(int previousColumn, int newColumn) {
			PreviousColumn = previousColumn;
			NewColumn = newColumn;
		}
	}

	public sealed class DragStartedMessage : IMessage {}

	public sealed class DragEndedMessage : IMessage {}
}
