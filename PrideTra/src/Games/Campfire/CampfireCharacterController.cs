/*
 * Hands each new exercise to the narrator and the answerers, then reports when all answerers are
 * ready and when all are valid. On ExerciseStartedMessage it resets the ready count, gives the
 * narrator the question and gives answerer i the answer at index i, subscribing to each answerer's
 * AnswerShownMessage. Each report removes that sender's subscription and adds one to the count,
 * and the last report sends AllAnswersShownMessage.
 */
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Campfire
{
	public sealed class CampfireCharacterController : MonoBehaviour
	{
		[SerializeField]
		private Narrator _narrator;

		[SerializeField]
		private List<Answerer> _answerers;

		int _answerersReady;

		void Awake()
		{
			MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.AddListener<NarratorGaveGoodFeedbackMessage>(OnNarratorGaveGoodFeedback);
		}

		void OnDestroy()
		{
			MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.RemoveListener<NarratorGaveGoodFeedbackMessage>(OnNarratorGaveGoodFeedback);
		}

		void OnExerciseStarted(ExerciseStartedMessage message, object sender)
		{
			_answerersReady = 0;
			_narrator.SetQuestion(message.Exercise.Question);
			// Answers[i] requires at least _answerers.Count answers; the provider builds three per
			// exercise.
			for (int i = 0; i < _answerers.Count; ++i)
			{
				// Subscription comes before SetAnswer and is scoped to this answerer, which is
				// passed as the third argument.
				MessageSystem.AddListener<AnswerShownMessage>(OnAnswerShown, _answerers[i]);
				_answerers[i].SetAnswer(message.Exercise.Answers[i]);
			}
		}

		void OnAnswerShown(AnswerShownMessage message, object sender)
		{
			// Removes the subscription made for this sender, so each answerer counts once per
			// exercise.
			MessageSystem.RemoveListener<AnswerShownMessage>(OnAnswerShown, sender);
			_answerersReady++;

			// Fires once every answerer has reported, for example at 3 of 3.
			if (_answerersReady == _answerers.Count)
			{
				MessageSystem.BroadCastToAll(new AllAnswersShownMessage(), this);
			}
		}

		void OnNarratorGaveGoodFeedback(NarratorGaveGoodFeedbackMessage message, object sender)
		{
			bool allValid = true;
			// The loop stops at the first invalid answerer; with an empty list allValid stays true
			// and the message still goes out.
			foreach (Answerer answerer in _answerers)
			{
				if (!answerer.IsValid)
				{
					allValid = false;
					break;
				}
			}

			if (allValid)
			{
				MessageSystem.BroadCastToAll(new AllCharactersValidMessage(), this);
			}
		}
	}
}
