/*
 * Runs a timed round of flash cards driven by message-system events. InitGame sizes the progress
 * bar and subscribes the handlers. A completed start transition presents the first exercise, and
 * each ExerciseVisibleMessage restarts a timer coroutine whose wait depends on the chosen speed.
 * When the timer expires, the progress bar advances and the controller either presents the next
 * exercise or, after ten, broadcasts AllExercisesCompletedMessage. Subclasses assign _provider and
 * start DoLoadContent, which can load the shared scene additively before the provider loads its
 * content.
 */
using System.Collections;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PrideTra.Games.FlashCards
{
	public abstract class BaseFlashCardsController : BaseGame
	{
		[SerializeField] private bool _doLoadSceneAsync = true;

		private const string _sharedSceneName = "FlashCards";
		private static readonly int _numberOfExercises = 10;
		/// <summary>
		/// These waits are cached once and shared by every yield, so timing an exercise allocates
		/// nothing; an exercise lasts 2 seconds at fast speed and 4 at slow.
		/// </summary>
		private static readonly WaitForSeconds _fastSpeed = new WaitForSeconds(2f);
		private static readonly WaitForSeconds _slowSpeed = new WaitForSeconds(4f);

		private int _exercisesCompleted;
		private Coroutine _timer;
		/// <summary>
		/// Null until a GameSpeedChosenMessage arrives; yielding null waits only one frame, so the
		/// speed must be chosen before an exercise becomes visible.
		/// </summary>
		private WaitForSeconds _exerciseDuration;

		protected ExerciseProvider<RenlaLor.FlashCards.FlashCardsGameData, FlashCardsExercise>
			_provider;

		/// <summary>
		/// Static, so the last chosen speed stays readable without a controller reference and
		/// outlives the instance.
		/// </summary>
		public static SpeedName SpeedName { get; private set; }

		public override void InitGame()
		{
			MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(_numberOfExercises);

			MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
			MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
			MessageSystem.AddListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
			MessageSystem.AddListener<ExerciseVisibleMessage>(OnExerciseVisible);
			MessageSystem.AddListener<MessageBoxQueueStartedMessage>(OnMessageBoxStart);
			MessageSystem.AddListener<MessageBoxQueueEndedMessage>(OnMessageBoxEnd);
		}

		public override void StartGame()
		{
			// Only the count is reset here; the listeners were already registered in InitGame.
			_exercisesCompleted = 0;
		}

		private void PresentExercise()
		{
			MessageSystem.BroadCastToOthers(new FlashCardsExerciseCreatedMessage(_provider.GetExercise()), this);
		}

		private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
		{
			SpeedName = message.SpeedName;
			// Any speed other than SLOW falls through to the 2-second wait.
			_exerciseDuration = (message.SpeedName == SpeedName.SLOW) ? _slowSpeed : _fastSpeed;
		}

		private void OnExerciseStartTransitionCompleted(ExerciseStartTransitionCompletedMessage message, object sender)
		{
			PresentExercise();
		}

		private void OnExerciseVisible(ExerciseVisibleMessage message, object sender)
		{
			// Stopping a running timer first means a repeated visible message restarts the wait,
			// instead of running two timers that would each count an exercise.
			if (_timer != null)
			{
				StopCoroutine(_timer);
			}

			_timer = StartCoroutine(DoTimeExercise());
		}

		private IEnumerator DoTimeExercise()
		{
			yield return _exerciseDuration;

			// With ten exercises, the tenth expiry raises the count to 10, fails the < check and
			// ends the round instead of presenting an eleventh card.
			_exercisesCompleted++;

			MonoSingleton<UIController>.Instance.ProgressBar.Progress();

			if (_exercisesCompleted < _numberOfExercises)
			{
				PresentExercise();
			} else
			{
				MessageSystem.BroadCastToAll(new AllExercisesCompletedMessage(), this);
			}
		}

		private void OnEndSequenceEnded(EndSequenceEndedMessage message, object sender)
		{
			// The game is reported complete only when the end sequence finishes, not when the last
			// exercise does.
			MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
		}

		public override void EndGame()
		{
			// RemoveListeners is also called from OnDestroy, so the handlers are detached even
			// when the object is destroyed without EndGame.
			RemoveListeners();
		}

		private void OnDestroy()
		{
			RemoveListeners();
		}

		private void RemoveListeners()
		{
			MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
			MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
			MessageSystem.RemoveListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
			MessageSystem.RemoveListener<ExerciseVisibleMessage>(OnExerciseVisible);
			MessageSystem.RemoveListener<MessageBoxQueueStartedMessage>(OnMessageBoxStart);
			MessageSystem.RemoveListener<MessageBoxQueueEndedMessage>(OnMessageBoxEnd);
		}

		private void OnMessageBoxStart(IMessage message, object sender)
		{
			// Zeroing scaled time also freezes the scaled WaitForSeconds in DoTimeExercise while
			// the message box queue is showing; OnMessageBoxEnd sets 1 to resume.
			Time.timeScale = 0f;
		}

		private void OnMessageBoxEnd(IMessage message, object sender)
		{
			Time.timeScale = 1f;
		}

		protected IEnumerator DoLoadContent()
		{
			// When this is false, no scene is loaded and the provider loads its content at once.
			if (_doLoadSceneAsync)
			{
				yield return SceneManager.LoadSceneAsync(_sharedSceneName, LoadSceneMode.Additive);
			}

			// When the scene is loaded, this line runs only after the additive load has finished,
			// because the yield waits on the AsyncOperation.
			_provider.LoadContent();
		}
	}
}
