/*
 * Loads exercises from the "kittenrescue" asset bundle and hands them out one at a time. ParseData
 * keeps only entries whose theme range contains ElviTraSettings.Theme. It turns each into a
 * KittenRescueExercise, with images and audio looked up by name, and shuffles the result.
 * CreateExercise walks that list in order and reshuffles when it wraps. HasContentForTheme checks
 * the raw data for any theme, independent of the filtered list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using RenlaLor.KittenRescue;

namespace PrideTra.Games.KittenRescue
{
    public sealed class KittenRescueExerciseProvider : ExerciseProvider<KittenRescueData, KittenRescueExercise>, IGameExerciseProvider
    {
        #region Fields

        private List<KittenRescueExercise> _exercises;

        private int _currentIndex;
        #endregion

        #region Properties

        protected override string BundleName => "kittenrescue";

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Returns false until data is loaded, whatever the theme.
        /// </summary>
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                foreach (var exercise in Data.Exercises)
                {
                    if (PerformThemeCheck(exercise, theme))
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region Class Functionality

        private bool PerformThemeCheck(RenlaLor.KittenRescue.Exercise exercise, int theme)
        {
            // Both ends are inclusive: StartTheme 2 and EndTheme 4 match themes 2, 3 and 4.
            return exercise.StartTheme <= theme && exercise.EndTheme >= theme;
        }

        #endregion

        /// <summary>
        /// A filtered list with no exercises for the current theme counts as not loaded.
        /// </summary>
        protected override bool IsContentLoaded => _exercises != null && _exercises.Count > 0;

        /// <summary>
        /// Repeats the audio name lookups of CreateExerciseInstance over every raw exercise,
        /// regardless of theme.
        /// </summary>
        public void CheckAudioClips()
        {
            foreach(var exercise in Data.Exercises)
            {
                _audioClips.FindByName(exercise.Question.audio);
                _audioClips.FindByName(exercise.CorrectCategory.audio);
                _audioClips.FindByName(exercise.WrongCategory.audio);
            }
        }

        protected override void ParseData(RenlaLor.KittenRescue.KittenRescueData data, AssetBundle bundle)
        {
            _exercises = new List<KittenRescueExercise>();

            foreach (var exercise in data.Exercises)
            {
                if (PerformThemeCheck(exercise, ElviTraSettings.Theme))
                {
                    _exercises.Add(CreateExerciseInstance(exercise));
                }
            }

            // Ordering by a random key yields a shuffled list; LINQ draws each element's key once.
            _exercises = _exercises.OrderBy(exercise => UnityEngine.Random.value).ToList();
        }

        protected override KittenRescueExercise CreateExercise()
        {
            // _currentIndex reaches Count after the last exercise is handed out. With three
            // exercises, calls return indices 0, 1 and 2, and the fourth call reshuffles and
            // returns index 0.
            if(_currentIndex == _exercises.Count)
            {
                _exercises = _exercises.RandomiseAllowNoRepitition();
                _currentIndex = 0;
            }
            KittenRescueExercise exercise = _exercises[_currentIndex];
            _currentIndex++;
            return exercise;
        }

        private KittenRescueExercise CreateExerciseInstance(RenlaLor.KittenRescue.Exercise data)
        {
            // The question image is found by the question text; all three audio clips are found by
            // their audio names.
            return new KittenRescueExercise(
                new KittenRescueQuestion(data.Question.text, _images.FindByName(data.Question.text), _audioClips.FindByName(data.Question.audio)),
                new KittenRescueCategory(data.CorrectCategory.text, _audioClips.FindByName(data.CorrectCategory.audio)), 
                new KittenRescueCategory(data.WrongCategory.text, _audioClips.FindByName(data.WrongCategory.audio))
                );
        }
    }
}
