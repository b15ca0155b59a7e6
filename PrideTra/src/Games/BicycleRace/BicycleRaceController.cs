/*
 * Drives the bicycle race round by round over the message bus. LoadContent must run before
 * StartGame, because the provider it creates supplies every exercise. A correct answer counts one
 * exercise and broadcasts ExerciseCompletedMessage. Each passed arch advances the progress bar and
 * then either starts the next exercise or, once NbExercises are counted, broadcasts
 * FinalArchPassedMessage. The later RaceFinishedMessage is turned into GameCompletedMessage.
 */
using UnityEngine;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;

namespace PrideTra.Games.BicycleRace {
	public sealed class BicycleRaceController : BaseGame {
		public static readonly int NbExercises = 5;
		public static readonly float BaseTerrainSpeed = 5f;

		public override GameNames GameName { get { return GameNames.BicycleRace; } }

		private BicycleRaceProvider _provider;
		private int _currentExercise;

		public override void InitGame() {
			// The bar gets one part per exercise, matching the one Progress call made per passed
			// arch.
			MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(NbExercises);
			MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
			MessageSystem.AddListener<ArchPassedMessage>(OnArchPassed);
			MessageSystem.AddListener<RaceFinishedMessage>(OnRaceFinished);
			TerrainMover.ChangeSpeed(BaseTerrainSpeed, 0f);
		}

		public override void LoadContent() {
			_provider = new BicycleRaceProvider();
			_provider.LoadContent();
		}

		public override void StartGame() {
			StartExercise();
		}

		private void StartExercise() {
			MessageSystem.BroadCastToOthers<ExerciseStartedMessage>(new ExerciseStartedMessage(_provider.GetExercise()), this);
		}

		private void OnCorrectAnswerGiven(CorrectAnswerGivenMessage message, object sender) {
			// Only correct answers raise the count; wrong answers leave it unchanged.
			_currentExercise++;
			MessageSystem.BroadCastToOthers<ExerciseCompletedMessage>(new ExerciseCompletedMessage(), this);
		}

		 private void OnArchPassed(ArchPassedMessage message, object sender) {
		 	MonoSingleton<UIController>.Instance.ProgressBar.Progress();
		 	// After the fifth correct answer the count is 5, so the next arch broadcasts
		 	// FinalArchPassedMessage instead of starting a sixth exercise.
		 	if(_currentExercise < NbExercises) {
		 		StartExercise();
		 	} else {
		 		MessageSystem.BroadCastToOthers<FinalArchPassedMessage>(new FinalArchPassedMessage(), this);
		 	}
		 }

		private void OnRaceFinished(RaceFinishedMessage message, object sender) {
			MessageSystem.BroadCastToOthers<GameCompletedMessage>(new GameCompletedMessage(GameName), this);
		}

		public override void EndGame() {
			// Only the race-finished listener is removed here; the other two stay until OnDestroy.
			MessageSystem.RemoveListener<RaceFinishedMessage>(OnRaceFinished);
		}

		private void OnDestroy() {
			MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
			MessageSystem.RemoveListener<ArchPassedMessage>(OnArchPassed);
		}
	}
}
