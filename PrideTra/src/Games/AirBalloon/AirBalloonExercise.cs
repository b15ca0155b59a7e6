/*
 * Immutable pairing of a question text with its audio clip, both set once in the constructor.
 */
using UnityEngine;

namespace PrideTra.Games.AirBalloon
{
    public class AirBalloonExercise
    {
        public string Question { get; private set; }
        public AudioClip Audio { get; private set; }

        public AirBalloonExercise(string question, AudioClip audio)
        {
            Question = question;
            Audio = audio;
        }
    }
}
