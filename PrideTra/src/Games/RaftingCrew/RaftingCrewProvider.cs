/*
 * Loads rafting exercises from the "raftingcrew" asset bundle through the ExerciseProvider base
 * and hands them out one at a time. ParseData keeps only exercises whose theme matches the current
 * settings. It turns each answer into a text or image answer with optional audio, then shuffles
 * the list. CreateExercise walks that list in order, reshuffling when it runs out, and shuffles
 * the answers of each exercise it returns. The same exercise objects are reused across rounds.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class RaftingCrewProvider : ExerciseProvider<RenlaLor.RaftingCrew.RaftingCrewData, RaftingCrewExercise>, IGameExerciseProvider
    {
        private List<RaftingCrewExercise> _exercises;

        private int _currentExercise;

        /// <summary>
        /// Checks the raw data, not the parsed list, so it can answer for any theme, not only the
        /// one ParseData kept. Returns false when no data is loaded.
        /// </summary>
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                foreach (var exercise in Data.Exercises)
                {
                    if (PerformThemeCheck(exercise, theme))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool PerformThemeCheck(RenlaLor.RaftingCrew.Exercise exercise, int theme)
        {
            return exercise.Theme == theme;
        }

        protected override bool IsContentLoaded
        {
            get
            {
                // An empty list after theme filtering counts as not loaded.
                return _exercises != null && _exercises.Count > 0;
            }
        }

        protected override string BundleName
        {
            get
            {
                return "raftingcrew";
            }
        }
        
        protected override void ParseData(RenlaLor.RaftingCrew.RaftingCrewData data, AssetBundle bundle)
        {
            _exercises = new List<RaftingCrewExercise>();

            foreach (var exercise in data.Exercises)
            {
                if (PerformThemeCheck(exercise, ElviTraSettings.Theme))
                {
                    var e = new RaftingCrewExercise();

                    foreach (var answer in exercise.Answers)
                    {
                        // An empty audio name gives a null clip without any lookup.
                        var sound = string.IsNullOrEmpty(answer.Audio) ? null : _audioClips.FindByName(answer.Audio);

                        // A non-empty image name wins over the text: Value is then ignored for
                        // that answer.
                        if (string.IsNullOrEmpty(answer.Image))
                        {
                            e.AddAnswer(answer.Value, sound);
                        }
                        else
                        {
                            // Image names are matched without their extension, so "boat.png" looks
                            // up "boat".
                            var image = _images.FindByName(Path.GetFileNameWithoutExtension(answer.Image));
                            e.AddAnswer(image, sound);
                        }
                    }
                    
                    _exercises.Add(e);
                }
            }

            _exercises = _exercises.OrderBy(rnd => Random.value).ToList();
        }

        protected override RaftingCrewExercise CreateExercise()
        {
            // Example: with 3 exercises, the fourth call reshuffles the list and returns its new
            // index 0.
            if (_currentExercise >= _exercises.Count)
            {
                _exercises = _exercises.RandomiseAllowNoRepitition();
                _currentExercise = 0;
            }

            var exercise = _exercises[_currentExercise];
            exercise.ShuffleAnswers();

            _currentExercise++;

            return exercise;
        }
    }
}
