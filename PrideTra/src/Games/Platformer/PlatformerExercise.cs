/*
 * Holds one question, its answer words, how many of those words are correct, and the question
 * audio. The constructor shuffles the answers so correct words do not sit at the front.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerExercise
    {
        public string Question { get; set; }

        public List<string> Answers { get; set; }
        public int CorrectAnswerCount { get; private set; }

        public AudioClip Audio { get; private set; }

        public PlatformerExercise(string question, List<string> answers, int correctAnswerCount, AudioClip audio)
        {
            Question = question;
            Answers = answers;
            this.CorrectAnswerCount = correctAnswerCount;
            this.Audio = audio;
            RandomizeAnswers();
        }

        public string GetDebugString()
        {
            return $"opgave:{Question} opties:{Answers[0]},{Answers[1]},{Answers[2]},{Answers[3]},{Answers[4]},{Answers[5]}";
        }

        private void RandomizeAnswers()
        {
            // Sorting by a fresh random key per element shuffles the words into a new list,
            // leaving the caller's list unchanged.
            Answers = Answers.OrderBy(i => UnityEngine.Random.value).ToList();
        }
    }
}
