/*
 * Drives every cat through each question by reacting to MessageSystem messages. When a question
 * starts and the answers are part of the screen text, all cats go idle. Otherwise the cat list is
 * shuffled: the first cats get the exercise answers, the rest are distracted, and correct-feedback
 * endings are counted until they reach the exercise's CorrectAnswerCount, which broadcasts
 * AllCorrectAnswersGivenMessage. A correct word click starts screen feedback on every cat, and one
 * CorrectCatFeedbackEndedMessage per cat ends it with AllCatsFeedbackEndedMessage.
 */
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Cataoke
{
	/// <summary>Contains the logic to handle states and animations of all the cats of a Cataoke game.</summary>
	public sealed class CatController : MonoBehaviour
    {
        /// <summary>
        /// Reordered at random and reassigned at every text-less question start, so the order set
        /// in the inspector does not last.
        /// </summary>
        [SerializeField]
        private List<Cat> _cats  = null;

        /// <summary>
        /// Counts correct feedback endings in the current question; it is reset by a new question
        /// and by any wrong feedback ending.
        /// </summary>
        private int _correctAnswersGiven;
        /// <summary>
        /// Counts CorrectCatFeedbackEndedMessage arrivals since the last correct word click,
        /// compared against the number of cats.
        /// </summary>
        private int _screenFeedbackCount;
        
        private void Awake()
        {
            MessageSystem.AddListener<QuestionStartedMessage>(OnQuestionStarted);
            MessageSystem.AddListener<CorrectWordClickedMessage>(OnCorrectWordClicked);
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseComplete);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<QuestionStartedMessage>(OnQuestionStarted);
            MessageSystem.RemoveListener<CorrectWordClickedMessage>(OnCorrectWordClicked);
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseComplete);
            MessageSystem.RemoveListener<CorrectCatFeedbackEndedMessage>(OnCorrectCatFeedbackEnded);
            MessageSystem.RemoveListener<WrongCatFeedbackEndedMessage>(OnWrongCatFeedbackEnded);
        }

        private void OnQuestionStarted(QuestionStartedMessage message, object sender)
        {
            _correctAnswersGiven = 0;
            if (ExerciseController.AnswersArePartOfText)
            {
                IdleAllCats();
            }
            else
            {
                // Added per question and removed in OnCorrectCatFeedbackEnded once the target
                // count is reached.
                MessageSystem.AddListener<CorrectCatFeedbackEndedMessage>(OnCorrectCatFeedbackEnded);
                MessageSystem.AddListener<WrongCatFeedbackEndedMessage>(OnWrongCatFeedbackEnded);
                
                int answerCount = ExerciseController.CurrentExercise.Answers.Count;
                int catCount = _cats.Count;
                // Sorting on a fresh random key per cat gives a random permutation; with 4 cats
                // and 2 answers, two random cats get answers 0 and 1 and the other two are
                // distracted.
                _cats = _cats.OrderBy(rnd => Random.value).ToList();

                for (int i = 0; i < catCount; i += 1)
                {
                    // Cats past answerCount are distracted, and answers past catCount get no cat.
                    if (i < answerCount)
                    {
                        _cats[i].SetAnswer(ExerciseController.CurrentExercise.Answers[i]);
                    }
                    else
                    {
                        _cats[i].SetDistracted();
                    }
                }
            }
        }
        
        private void OnCorrectCatFeedbackEnded(CorrectCatFeedbackEndedMessage message, object sender)
        {
            _correctAnswersGiven += 1;
            // With CorrectAnswerCount 2, the first ending gives 1 and the second gives 2, which
            // broadcasts.
            if (_correctAnswersGiven == ExerciseController.CurrentExercise.CorrectAnswerCount)
            {
                // Removed before broadcasting, so later feedback endings in this question are no
                // longer counted.
                MessageSystem.RemoveListener<CorrectCatFeedbackEndedMessage>(OnCorrectCatFeedbackEnded);
                MessageSystem.RemoveListener<WrongCatFeedbackEndedMessage>(OnWrongCatFeedbackEnded);
                MessageSystem.BroadCastToAll(new AllCorrectAnswersGivenMessage(), this);
            }
        }

        private void OnWrongCatFeedbackEnded(WrongCatFeedbackEndedMessage message, object sender)
        {
            _correctAnswersGiven = 0;
        }

        private void OnCorrectWordClicked(CorrectWordClickedMessage message, object sender)
        {
            _screenFeedbackCount = 0;
            // From here each CorrectCatFeedbackEndedMessage counts as one cat finishing its screen
            // feedback.
            MessageSystem.AddListener<CorrectCatFeedbackEndedMessage>(OnScreenFeedbackDone);

            foreach (var cat in _cats)
            {
                cat.PositiveScreenFeedback();
            }
            
            MessageSystem.BroadCastToAll(new AllCatsFeedbackStartedMessage(), this);
        }

        private void OnScreenFeedbackDone(IMessage message, object sender)
        {
            _screenFeedbackCount += 1;
            // With 4 cats, the fourth message removes the listener and broadcasts the end of
            // feedback.
            if (_screenFeedbackCount == _cats.Count)
            {
                MessageSystem.RemoveListener<CorrectCatFeedbackEndedMessage>(OnScreenFeedbackDone);
                MessageSystem.RemoveListener<WrongCatFeedbackEndedMessage>(OnScreenFeedbackDone);
                MessageSystem.BroadCastToAll(new AllCatsFeedbackEndedMessage(), this);
            }
        }

        private void OnExerciseComplete(ExerciseCompletedMessage message, object sender)
        {
            IdleAllCats();
        }

        private void IdleAllCats()
        {
            foreach (var cat in _cats)
            {
                cat.SetIdle();
            }
        }
    }
}
