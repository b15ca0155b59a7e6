/*
 * Plays one character's share of the exercises. Activate pauses its timeline and shows the current
 * exercise in the text balloon, and each CompleteExercise advances the progress bar and shows the
 * next one. After the last exercise, it hides the balloon and plays the timeline. The timeline's
 * animation events then hide the visual and broadcast TransitionAnimationCompletedMessage, so the
 * manager can move on.
 */
using System.Collections.Generic;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;
using UnityEngine.Playables;
using PrideTra.Helpers;

namespace PrideTra.Games.AirBalloon
{
    public sealed class Character : MonoBehaviour
    {
        [SerializeField] private PlayableDirector _director;
        [SerializeField] private GameObject _characterVisual;
        [SerializeField] private TextBalloon _textBalloon;

        private readonly List<AirBalloonExercise> _exercises = new List<AirBalloonExercise>();
        /// <summary>
        /// Index into _exercises; it is never reset, so the list is played through once.
        /// </summary>
        private int _currentExercise;
        public bool IsActiveCharacter { get; private set; }

        public void AddExercise(AirBalloonExercise exercise)
        {
            _exercises.Add(exercise);
        }

        /// <summary>
        /// Expects at least one exercise, since ShowExercise reads _exercises[_currentExercise].
        /// </summary>
        public void Activate()
        {
            _director.Pause();
            ShowExercise();
            IsActiveCharacter = true;
        }

        public void CompleteExercise()
        {
            _currentExercise++;

            // One progress step per completed exercise, matching the part count the controller
            // sets for the whole list.
            MonoSingleton<UIController>.Instance.ProgressBar.Progress();

            if (_currentExercise < _exercises.Count)
            {
                ShowExercise();
            }
            else
            {
                MessageSystem.BroadCastToOthers(new TransitionStartedMessage(), this);
                _textBalloon.Hide();
                PlayTransition();
                IsActiveCharacter = false;
            }
        }

        private void ShowExercise()
        {
            _textBalloon.Show(_exercises[_currentExercise].Question, _exercises[_currentExercise].Audio);
        }

        private void PlayTransition()
        {
            _director.Play();
        }

        public void OnTransitionStartedAnimEvent()
        {
            // hide mesh
            _characterVisual.gameObject.SetActive(false);
        }

        public void OnTransitionCompletedAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new TransitionAnimationCompletedMessage(), this);
        }
    }
}
