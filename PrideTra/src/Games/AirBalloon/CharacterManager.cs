/*
 * Hands the exercise list out to the characters and activates them one after another. On
 * ExerciseStartedMessage, the list is split into equal blocks in character order, any remainder
 * goes to the last character, and the first character is activated. Each
 * TransitionAnimationCompletedMessage activates the next character, and after the last one
 * NoMoreCharactersToActivateMessage is broadcast.
 */
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.AirBalloon
{
    public sealed class CharacterManager : MonoBehaviour
    {
        [SerializeField]
        private List<Character> _characters;

        /// <summary>
        /// Index of the active character; it only increases, so one exercise list is played per
        /// lifetime.
        /// </summary>
        private int _currentCharacter = 0;
        
        void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<TransitionAnimationCompletedMessage>(OnTransitionAnimationCompleted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<TransitionAnimationCompletedMessage>(OnTransitionAnimationCompleted);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            var charCount = _characters.Count;
            var exerciseCount = message.Exercises.Count;
            // Integer division already floors. Example: 25 exercises over 3 characters gives 8
            // each for indices 0 to 23, and index 24 goes to the last character, which ends with
            // 9.
            int partitionExerciseCount = (int) Mathf.Floor(exerciseCount / charCount);

            int index = 0;
            for (int c = 0; c < charCount; ++c)
            { 
                var character = _characters[c];
                for (int i = 0; i < partitionExerciseCount; ++i)
                {
                    character.AddExercise(message.Exercises[index]);
                    ++index;
                }
            }

            // Give the remainders to the last character
            for (; index < exerciseCount; ++index)
            {
                _characters[_characters.Count - 1].AddExercise(message.Exercises[index]);
            }
            
            ActivateCharacter();
        }

        private void ActivateCharacter()
        {
            _characters[_currentCharacter].Activate();
        }

        private void OnTransitionAnimationCompleted(TransitionAnimationCompletedMessage message, object sender)
        {
            ++_currentCharacter;
            if (_currentCharacter < _characters.Count)
            {
                ActivateCharacter();
            }
            else
            {
                MessageSystem.BroadCastToOthers(new NoMoreCharactersToActivateMessage(), this);
            }
        }
    }
}
