using PrideTra.Messages;

namespace PrideTra.Games.KittenRescue
{
	/// <summary>
	/// Tracks whether the child may answer: open from exercise start until a correct answer is
	/// given.
	/// </summary>
	public sealed class StateObserver
	{
		/// <summary>
		/// Static, so any script can read it without holding this instance. Each new observer sets
		/// it false until its first exercise starts.
		/// </summary>
		public static bool UserInputPossible { get; private set; }

		public StateObserver()
		{
			UserInputPossible = false;
			MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
			MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
		}

		/// <summary>
		/// Call this when done, since a plain class gets no OnDestroy and its listeners would stay
		/// registered.
		/// </summary>
		public void Destroy()
		{
			MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
			MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
		}

		private void OnCorrectAnswerGiven(CorrectAnswerGivenMessage message, object sender)
		{
			UserInputPossible = false;
		}

		private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
		{
			UserInputPossible = true;
		}
	}
}
