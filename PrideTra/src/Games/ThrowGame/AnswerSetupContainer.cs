/*
 * Deals each exercise's answers to the answer setups, and turns a correct answer's finished
 * feedback into ThrowGameExerciseCompleted. On StartThrowGameExerciseMessage it shuffles the
 * setups, gives the first one the correct image and the rest the wrong ones. On
 * ThrowGameAnsweredMessage it has the sending setup show feedback and, if the answer is correct,
 * waits for that setup's AnswerFeedbackAnimationEnded.
 */
using PrideTra.Messages;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PrideTra.Games.ThrowGame
{
	public class AnswerSetupContainer : MonoBehaviour
	{
		[SerializeField] private AnswerSetup[] setups;

		private void Awake()
		{
			MessageSystem.AddListener<StartThrowGameExerciseMessage>(OnStartExerciseMessage);
			MessageSystem.AddListener<ThrowGameAnsweredMessage>(OnAnswerChosen);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<StartThrowGameExerciseMessage>(OnStartExerciseMessage);
			MessageSystem.RemoveListener<ThrowGameAnsweredMessage>(OnAnswerChosen);

			foreach (var setup in setups)
			{
				MessageSystem.RemoveListener<AnswerFeedbackAnimationEnded>(OnPositiveFeedbackAnimationEnded, setup);
			}
		}

		private void OnStartExerciseMessage(StartThrowGameExerciseMessage message, object sender)
		{
			if (setups.Length != ThrowGameController.NbAnswerSetups)
			{
				Debug.LogFormat(this, "The AnswerSetupContainer needs to have {0} setups assigned", ThrowGameController.NbAnswerSetups);
				return;
			}

			// Sorting on a random key per setup shuffles their order, so the correct image lands
			// on a different slot from one exercise to the next.
			var shuffledSetups = setups.OrderBy((s) => Random.value).ToArray();

			shuffledSetups[0].SetAnswer(message.Question.CorrectAnswer, true);

			for (var i = 1; i < ThrowGameController.NbAnswerSetups; i++)
			{
				// WrongAnswers is read at i - 1, so it must hold at least NbAnswerSetups - 1
				// images.
				shuffledSetups[i].SetAnswer(message.Question.WrongAnswers[i - 1], false);
			}
		}

		private void OnAnswerChosen(ThrowGameAnsweredMessage message, object sender)
		{
			var answerSetup = sender as AnswerSetup;
			// The sender of ThrowGameAnsweredMessage must be the AnswerSetup that was tapped.
			answerSetup.ShowFeedback();

			if (message.CorrectlyAnswered)
			{
				// Wrong answers add no listener, so their finished feedback completes nothing and
				// the exercise stays open.
				MessageSystem.AddListener<AnswerFeedbackAnimationEnded>(OnPositiveFeedbackAnimationEnded, answerSetup);
			}
		}

		private void OnPositiveFeedbackAnimationEnded(AnswerFeedbackAnimationEnded message, object sender)
		{
			// Removing the listener here makes each correct answer complete the exercise exactly
			// once.
			MessageSystem.RemoveListener<AnswerFeedbackAnimationEnded>(OnPositiveFeedbackAnimationEnded, sender as AnswerSetup);
			MessageSystem.BroadCastToOthers(new ThrowGameExerciseCompleted(), this);
		}
	}
}
