/*
 * Holds one spelling task: the word with separators removed, its letters in order, the shuffled
 * letters shown on chicks including distractors, and an optional audio clip that defaults to null.
 * GetDebugString formats the word and the presented letters for logging.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class ChickenCoopExercise
    {
        public string WordToSpell { get; private set; }

        public string[] CorrectLetters { get; private set; }

        public string[] LettersPresented { get; private set; }

        public AudioClip Audio { get; private set; }

        public ChickenCoopExercise(string wordToSpell, string[] correctLetters, string[] lettersPresented, AudioClip audio = null)
        {
            WordToSpell = wordToSpell;
            CorrectLetters = correctLetters;
            LettersPresented = lettersPresented;
            Audio = audio;
        }

        public string GetDebugString()
        {
            return $"word:{WordToSpell}, letters:{LettersPresented.ItemsToString()}";
        }
    }
}
