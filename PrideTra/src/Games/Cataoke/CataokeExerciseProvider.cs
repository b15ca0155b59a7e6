/*
 * Builds and hands out Cataoke exercises from a loaded data set. ParseData keeps only the
 * exercises whose inclusive theme range covers the current setting, shuffles each exercise's
 * answers, then shuffles the list itself. CreateExercise walks that list in order and reshuffles
 * it whenever it has run out. HasContentForTheme applies the same range test to the raw data, and
 * CataokeExercise and CataokeAnswer hold the parsed values.
 */
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using RenlaLor;
using RenlaLor.Cataoke;
using UnityEngine;

namespace PrideTra.Games.Cataoke
{
    public sealed class CataokeExerciseProvider : ExerciseProvider<CataokeData, CataokeExercise>, IGameExerciseProvider
    {
        List<CataokeExercise> _exercises;
        int _currentExercise;

        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                // Returns false when no data is loaded, and true as soon as any exercise covers
                // the theme.
                foreach (Exercise e in Data.Exercises)
                {
                    if (PerformThemeCheck(e, theme))
                        return true;
                }
            }

            return false;
        }

        bool PerformThemeCheck(Exercise exercise, int theme)
        {
            // Both ends are inclusive. With StartTheme 2 and EndTheme 4, themes 2, 3 and 4 pass
            // and theme 5 fails.
            return exercise.StartTheme <= theme && exercise.EndTheme >= theme;
        }

        protected override bool IsContentLoaded
        {
            get { return _exercises != null && _exercises.Count > 0; }
        }

        protected override string BundleName
        {
            get { return "cataoke"; }
        }

        protected override void ParseData(CataokeData data, AssetBundle bundle)
        {
            // Rebuilt on each parse. If no exercise matches the theme the list stays empty, and
            // IsContentLoaded then reports false.
            _exercises = new List<CataokeExercise>();
            foreach (Exercise e in data.Exercises)
            {
                if (PerformThemeCheck(e, ElviTraSettings.Theme))
                {
                    // The audio clip is looked up by the name stored in the data.
                    CataokeExercise ce = new CataokeExercise(e.Question, e.Text.Value, _audioClips.FindByName(e.Audio));

                    foreach (Answer a in e.Answers)
                    {
                        CataokeAnswer ca = new CataokeAnswer(a.Value, a.IsCorrect);
                        ce.AddAnswer(ca);
                    }
                    ce.ShuffleAnswers();
                    _exercises.Add(ce);
                }
            }

            // Sorting by a fresh random key per element gives a random order before the first
            // exercise is handed out.
            _exercises = _exercises.OrderBy(rnd => Random.value).ToList();
        }

        protected override CataokeExercise CreateExercise()
        {
            // Once every exercise has been returned, the list is reordered and the index starts
            // again. With three exercises, calls 1 to 3 return indices 0, 1 and 2, and call 4
            // returns index 0 of the new order.
            if (_currentExercise == _exercises.Count)
            {
                _exercises = _exercises.RandomiseAllowNoRepitition();
                _currentExercise = 0;
            }
            CataokeExercise exercise = _exercises[_currentExercise];
            _currentExercise++;
            return exercise;
        }
    }

    public sealed class CataokeExercise
    {
        public string Question { get; private set; }
        public string Text { get; private set; }
        public AudioClip Audio { get; private set; }
        public List<CataokeAnswer> Answers { get; private set; }
        /// <summary>
        /// Answers stays null until the first AddAnswer, so an exercise built with no answers
        /// reports true here.
        /// </summary>
        public bool AnswersArePartOfText { get { return Answers == null; } }
        public int CorrectAnswerCount { get; private set; }

        public CataokeExercise(string question, string text, AudioClip audio)
        {
            Question = question;
            Text = text;
            Audio = audio;
        }

        public void AddAnswer(CataokeAnswer answer)
        {
            if (Answers == null)
            {
                Answers = new List<CataokeAnswer>();
            }
            Answers.Add(answer);

            if (answer.IsCorrect)
            {
                // Counts only the answers added through AddAnswer, so the count matches the list.
                CorrectAnswerCount++;
            }
        }

        public void ShuffleAnswers()
        {
            if (Answers != null)
            {
                // A new list is assigned rather than sorted in place. An exercise without answers
                // keeps Answers null.
                Answers = Answers.OrderBy(rnd => Random.value).ToList();
            }
        }
    }

    public sealed class CataokeAnswer
    {
        public string Answer { get; private set; }
        public bool IsCorrect { get; private set; }

        public CataokeAnswer(string answer, bool isCorrect)
        {
            Answer = answer;
            IsCorrect = isCorrect;
        }
    }
}
