/*
 * On each ExerciseStartedMessage, gives the correct answer to one randomly chosen cat and the
 * wrong answer to another. The cats are the BalloonCats found in the scene at Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideTra.Helpers;
using PrideTra.Messages;



namespace PrideTra.Games.KittenRescue
{
    public sealed class BalloonCatController : MonoBehaviour
    {
        private List<BalloonCat> _cats;



        private void Awake()
        {
            _cats = FindObjectsOfType<BalloonCat>().ToList();

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
        }




        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            // Ordering by a fresh random key per element shuffles the list. It needs at least two
            // cats, and only the first two receive balloons.
            _cats = _cats.OrderBy(rnd => Random.value).ToList();

            _cats[0].ShowCategory(message.Exercise.CorrectAnswer, true);
            _cats[1].ShowCategory(message.Exercise.WrongAnswer, false);
        }
    }
}
