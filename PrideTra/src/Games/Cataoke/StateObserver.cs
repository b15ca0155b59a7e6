/*
 * Tracks, in static flags shared across the program, whether feedback is playing or the camera is
 * moving. UserInputPossible is true only when neither is. Per-cat feedback raises the flag only
 * while ExerciseController.AnswersArePartOfText is false, while all-cats feedback and camera moves
 * always do. Awake resets both flags and subscribes eight handlers, which OnDestroy removes.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Cataoke
{
	public sealed class StateObserver : MonoBehaviour
	{
		/// <summary>
		/// Private, so it changes only through this class's handlers; other code reads it through
		/// UserInputPossible.
		/// </summary>
		static bool FeedbackIsHappening
		{
			get;
			set;
		}

		public static bool CameraIsMoving
		{
			get;
			private set;
		}

		public static bool UserInputPossible
		{
			get
			{
				return !FeedbackIsHappening && !CameraIsMoving;
			}
		}

		/// <summary>
		/// Called when the value of the MonoBehaviour will be initialized.
		/// Static values survive scene reloads, so they are reset here.
		/// </summary>
		public void Awake()
		{
			FeedbackIsHappening = false;
			CameraIsMoving = false;
			MessageSystem.AddListener<CorrectBoardAnswerMessage>(OnCatClicked);
			MessageSystem.AddListener<CorrectCatFeedbackEndedMessage>(OnCatFinished);
			MessageSystem.AddListener<WrongBoardAnswerMessage>(OnCatClicked);
			MessageSystem.AddListener<WrongCatFeedbackEndedMessage>(OnCatFinished);

			MessageSystem.AddListener<AllCatsFeedbackStartedMessage>(OnAllCatsFeedbackStarted);
			MessageSystem.AddListener<AllCatsFeedbackEndedMessage>(OnAllCatsFeedbackEnded);

			MessageSystem.AddListener<CameraMoveStartedMessage>(OnCameraMoveStarted);
			MessageSystem.AddListener<CameraMoveCompletedMessage>(OnCameraMoveCompleted);
		}

		/// <summary>
		/// Called when the MonoBehaviour will be destroyed.
		/// </summary>
		public void OnDestroy()
		{
			MessageSystem.RemoveListener<CorrectBoardAnswerMessage>(OnCatClicked);
			MessageSystem.RemoveListener<CorrectCatFeedbackEndedMessage>(OnCatFinished);
			MessageSystem.RemoveListener<WrongBoardAnswerMessage>(OnCatClicked);
			MessageSystem.RemoveListener<WrongCatFeedbackEndedMessage>(OnCatFinished);

			MessageSystem.RemoveListener<AllCatsFeedbackStartedMessage>(OnAllCatsFeedbackStarted);
			MessageSystem.RemoveListener<AllCatsFeedbackEndedMessage>(OnAllCatsFeedbackEnded);

			MessageSystem.RemoveListener<CameraMoveStartedMessage>(OnCameraMoveStarted);
			MessageSystem.RemoveListener<CameraMoveCompletedMessage>(OnCameraMoveCompleted);
		}

		/// <summary>
		/// One handler serves both correct and wrong board answers, hence the IMessage parameter.
		/// </summary>
		void OnCatClicked(IMessage message, object sender)
		{
			// When answers are part of the text, single-cat clicks leave input open; only all-cats
			// feedback blocks it.
			if (!ExerciseController.AnswersArePartOfText)
			{
				FeedbackIsHappening = true;
			}
		}

		void OnCatFinished(IMessage message, object sender)
		{
			if (!ExerciseController.AnswersArePartOfText)
			{
				FeedbackIsHappening = false;
			}
		}

		void OnAllCatsFeedbackStarted(AllCatsFeedbackStartedMessage message, object sender)
		{
			FeedbackIsHappening = true;
		}

		/// <summary>
		/// The flags are plain booleans, so whichever start or end message arrives last decides the
		/// value, whatever its source.
		/// </summary>
		void OnAllCatsFeedbackEnded(AllCatsFeedbackEndedMessage message, object sender)
		{
			FeedbackIsHappening = false;
		}

		void OnCameraMoveStarted(CameraMoveStartedMessage message, object sender)
		{
			CameraIsMoving = true;
		}

		void OnCameraMoveCompleted(CameraMoveCompletedMessage message, object sender)
		{
			CameraIsMoving = false;
		}

		void OnDrawGizmos()
		{
			// Scene-view aid: a sphere at the world origin, green when input is possible and red
			// otherwise.
			Gizmos.color = (UserInputPossible) ? Color.green : Color.red;
			Gizmos.DrawWireSphere(Vector3.zero, 5f);
		}
	}
}
