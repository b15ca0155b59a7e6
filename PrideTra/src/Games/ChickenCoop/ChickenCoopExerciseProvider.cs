/*
 * Builds chicken coop exercises from loaded game data. ParseData keeps, in random order, the words
 * whose theme range covers the current theme, plus the letters introduced up to that theme.
 * CreateExercise walks that word list, splits the next word into its letters and draws random
 * distractor letters until the draw passes several checks.
 */
using System.Linq;
using System.Collections.Generic;
using PrideTra.Audio;
using PrideTra.Helpers;
using UnityEngine;
using Word = RenlaLor.ChickenCoop.Word;
using IntroducedLetter = RenlaLor.ChickenCoop.IntroducedLetter;
using ChickenCoopGameData = RenlaLor.ChickenCoop.ChickenCoopGameData;

namespace PrideTra.Games.ChickenCoop
{
    using ChickenCoopElvitraData = RenlaLor.ChickenCoop.ChickenCoopGameData;

    public sealed class ChickenCoopExerciseProvider : ExerciseProvider<ChickenCoopElvitraData, ChickenCoopExercise>, IGameExerciseProvider
    {
        /// <summary>
        /// Static, so every provider instance shares the list; ParseData rebuilds it and restarts
        /// the position.
        /// </summary>
        private static List<Word> _words = new List<Word>();

        private static List<string> _letters = new List<string>();

        private static int _wordIndex = 0;

        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                // Checks the raw data rather than the filtered list, so it answers for any theme,
                // not only the current one.
                foreach (Word word in Data.Words)
                {
                    if (PerformThemeCheck(word, theme))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Inclusive range: a word with StartTheme 2 and EndTheme 4 counts for themes 2, 3 and 4.
        /// </summary>
        bool PerformThemeCheck(Word word, int theme)
        {
            return word.StartTheme <= theme && word.EndTheme >= theme;
        }

        protected override bool IsContentLoaded
        {
            get
            {
                return _words != null && _letters != null;
            }
        }

        protected override string BundleName
        {
            get
            {
                return "chickencoop";
            }
        }

        protected override void ParseData( ChickenCoopElvitraData data, AssetBundle bundle)
        {
            _words = data.Words.Where(word => PerformThemeCheck(word, ElviTraSettings.Theme)).OrderBy( value => Random.value).ToList();
            _wordIndex = 0;
            _letters = data.IntroducedLetters.Where( letter => letter.Theme <= ElviTraSettings.Theme).Select( letter => letter.Value).ToList();
        }

        protected override ChickenCoopExercise CreateExercise()
        {
            Word word = _words[_wordIndex];
            // Pieces are separated by '/', so "k/a/t" gives three letters and the word "kat"; a
            // piece may hold several characters.
            var targetLetters = word.Value.Split('/');
            var targetLetterCount = targetLetters.Count();

            _wordIndex++;

            // At the end of the list, the list is replaced by RandomiseAllowNoRepitition's result
            // and walking restarts at 0.
            if (_wordIndex >= _words.Count)
            {
                _words = _words.RandomiseAllowNoRepitition();
                _wordIndex = 0;
            }

            if (targetLetterCount > 6)
            {
                Debug.LogErrorFormat("ChickenCoopExercise data contains a word longer than 6 chicks '{0}', this is not allowed", word.Value);
                // A word over six pieces is logged and skipped by building the exercise from the
                // next word instead.
                return CreateExercise();
            }

            // Distractors fill the eight chick slots, with at most four: 3 letters give 4
            // distractors (7 chicks), 6 letters give 2 (8 chicks).
            var unusedLetterCount = Mathf.Min(4, 8 - targetLetterCount);
            var unusedLetters = new List<string>(unusedLetterCount);

            bool containsLetterNotInWord;
            bool containsConfusingDoubles;
            bool containsTroubleMakers;
            do
            {
                containsLetterNotInWord = false;
                // Starts true and turns false once any pick after the first is not already drawn,
                // so it stays true only when all distractors are the same letter; with one
                // distractor it is always false.
                containsConfusingDoubles = true;
                containsTroubleMakers = false;
                unusedLetters.Clear();
                for (int i = 0; i < unusedLetterCount; i++)
                {
                    var aRandomLetter = _letters[UnityEngine.Random.Range(0, _letters.Count)];
                    if (!targetLetters.Contains(aRandomLetter))
                    {
                        containsLetterNotInWord = true;
                    }

                    if ((i > 0 && !unusedLetters.Contains(aRandomLetter)) || unusedLetterCount <= 1)
                    {
                        containsConfusingDoubles = false;
                    }

                    foreach (var targetLetter in targetLetters)
                    {
                        // A trouble maker is a pick that is contained in, but not equal to, a word
                        // letter, such as "c" against a target "ch".
                        if (targetLetter != aRandomLetter && targetLetter.Contains(aRandomLetter))
                        {
                            containsTroubleMakers = true;
                        }
                    }


                    unusedLetters.Add(aRandomLetter);
                }
            } while ((containsConfusingDoubles || !containsLetterNotInWord) || containsTroubleMakers);

            var lettersPresented = targetLetters.Concat(unusedLetters).OrderBy(letter => Random.value).ToArray();

            return new ChickenCoopExercise(word.Value.Replace("/", ""), targetLetters.ToArray(), lettersPresented, _audioClips.FindByName(word.Audio));
        }
    }
}
