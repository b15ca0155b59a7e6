/*
 * Drives the character who gives the spelling task. It listens on MessageSystem and remembers the
 * exercise announced by ExerciseStartedMessage. Once the chicks first become visible, it shows
 * that exercise's word and audio in a child TextBalloon, and it plays positive or negative
 * Animator triggers when an exercise completes or a wrong letter is chosen. Listeners are added in
 * Awake and removed in OnDestroy, so handlers run only while the object exists.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    [RequireComponent(typeof(Animator))]
    public class AssignmentGiver : MonoBehaviour
    {
        private TextBalloon _textBalloon;

        private ChickenCoopExercise _currentExercise;

        private Animator _animator;

        private void Awake()
        {
            _textBalloon = this.SafeGetChildComponent<TextBalloon>(false);

            _animator = GetComponent<Animator>();

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<AllChicksAreVisibleMessage>(OnAllChicksAreVisible);
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<ChickWrongFeedbackStartedMessage>(OnWrongLetter);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<AllChicksAreVisibleMessage>(OnAllChicksAreVisible);
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.RemoveListener<ChickWrongFeedbackStartedMessage>(OnWrongLetter);
        }

        private void OnExerciseStarted( ExerciseStartedMessage message, object sender)
        {
            _currentExercise = message.Exercise;
        }

        private void OnAllChicksAreVisible(AllChicksAreVisibleMessage message, object sender)
        {
            // Only the first AllChicksAreVisibleMessage of a round shows the balloon; the one
            // ChickController sends after a wrong word carries false, so the prompt is not shown
            // again. It reads the exercise stored by OnExerciseStarted, so that message has to
            // arrive first.
            if (message.IsFirstTimeThisRound)
            {
                _textBalloon.Show(_currentExercise.WordToSpell, _currentExercise.Audio);
            }
        }

        private void OnExerciseCompleted( ExerciseCompletedMessage message, object sender)
        {
            // Cleared so a finished exercise is not reused; the next ExerciseStartedMessage sets a
            // new one.
            _currentExercise = null;

            _textBalloon.Hide();

            _animator.SetTrigger("positive");
        }

        private void OnWrongLetter(ChickWrongFeedbackStartedMessage message, object sender)
        {
            _animator.SetTrigger("negative");
        }
    }
}
