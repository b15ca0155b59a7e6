/*
 * Keeps the question text in step with the board's animation. A new exercise sets the
 * "changeExercise" trigger and stores the question. The text fields receive it only when the
 * animation calls OnRequestTextUpdateAnimEvent, so the old text stays visible until that point.
 */
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace PrideTra.Games.ThrowGame
{
	[RequireComponent(typeof(Animator))]
	public sealed class QuestionBoard : MonoBehaviour
	{
		[SerializeField] private Text[] _questionTextFields;

		private Animator _animator;
		private string _questionString;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			MessageSystem.AddListener<StartThrowGameExerciseMessage>(OnExerciseStarted);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<StartThrowGameExerciseMessage>(OnExerciseStarted);
		}

		private void OnExerciseStarted(StartThrowGameExerciseMessage message, object sender)
		{
			_animator.SetTrigger("changeExercise");
			_questionString = message.Question.Question;
		}

		public void OnRequestTextUpdateAnimEvent()
		{
			// Every field gets the same string, so all copies of the board show one question.
			for (var i = 0; i < _questionTextFields.Length; i++)
			{
				_questionTextFields[i].text = _questionString;
			}
		}
	}
}
