/*
 * Runs the Campfire game as a sequence of NbExercises exercises. InitGame sizes the progress bar
 * and subscribes to intro end, fire growth and end-sequence messages. LoadContent must build the
 * provider before the intro ends, because StartExercise draws from it. Each FireGrownMessage
 * counts one exercise as done and advances the bar, then either starts the next exercise or
 * announces that all are completed. The end sequence finishing reports the game as complete.
 */
using System;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;
using RenlaLor.Campfire;

namespace PrideTra.Games.Campfire
{
	public sealed class CampfireController : BaseGame
	{
		private CampfireExerciseProvider _provider;

		/// <summary>
		/// Campfire also divides by this to scale its growth, so changing it alters both the round
		/// count and the visuals.
		/// </summary>
		public static readonly int NbExercises = 5;

		int _currentExercise;

		public override GameNames GameName
		{
			get
			{
				return GameNames.Campfire;
			}
		}

		public override void InitGame ()
		{
			MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(NbExercises);

			MessageSystem.AddListener<FireGrownMessage>(OnFireAnimDone);

			MessageSystem.AddListener<IntroSequenceEndedMessage> (OnIntroSequenceCompleted);
			MessageSystem.AddListener<EndSequenceEndedMessage> (OnEndSequenceCompleted);
		}

		public override void LoadContent ()
		{
			_provider = new CampfireExerciseProvider ();
			_provider.LoadContent ();
		}

		void StartExercise()
		{
			MessageSystem.BroadCastToAll(new ExerciseStartedMessage(_provider.GetExercise ()), this);
		}

		void OnIntroSequenceCompleted (IntroSequenceEndedMessage message, object sender)
		{
			StartExercise ();
		}

		void OnFireAnimDone (FireGrownMessage message, object sender)
		{
			_currentExercise++;
			MonoSingleton<UIController>.Instance.ProgressBar.Progress ();
			// After the fifth growth _currentExercise is 5, which is not below 5, so completion is
			// broadcast instead of a sixth exercise.
			if(_currentExercise < NbExercises)
			{
				StartExercise ();
			}
			else
			{
				MessageSystem.BroadCastToOthers(new AllExercisesCompletedMessage(), this);
			}
		}

		void OnEndSequenceCompleted(EndSequenceEndedMessage message, object sender)
		{
			MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
		}

		public override void EndGame ()
		{
			// Only the end-sequence listener is removed here; the other two are removed in
			// OnDestroy.
			MessageSystem.RemoveListener<EndSequenceEndedMessage> (OnEndSequenceCompleted);
		}

		void OnDestroy ()
		{
			MessageSystem.RemoveListener<FireGrownMessage>(OnFireAnimDone);
			MessageSystem.RemoveListener<IntroSequenceEndedMessage> (OnIntroSequenceCompleted);
		}
	}
}
