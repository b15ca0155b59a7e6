/*
 * Hands each character of a newly started exercise to the stage slot at the same index in
 * _positions. Character i goes to slot i, and slots past the character count keep whatever data
 * they had before.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideTra;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public sealed class TheaterPositionController : MonoBehaviour
    {
        [SerializeField] private List<TheaterPosition> _positions;

        private void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            for (int i = 0, len = message.Exercise.Characters.Count; i < len; i++)
            {
                _positions[i].SetData(message.Exercise.Characters[i]);
            }
        }
    }
}
