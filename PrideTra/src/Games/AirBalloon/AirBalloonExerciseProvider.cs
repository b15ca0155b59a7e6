/*
 * Supplies air balloon exercises from a bundle's word groups. ParseData keeps the words whose
 * group's theme range covers the current theme, or only the basic ones in basic mode.
 * CreateExercise then draws NumberOfExercises random picks from those words. HasContentForTheme
 * runs the same theme-range test against the loaded data, without the basic filter.
 */
using System.Collections.Generic;
using PrideTra.Helpers;
using RenlaLor.AirBalloon;
using UnityEngine;

namespace PrideTra.Games.AirBalloon
{
    public sealed class AirBalloonExerciseProvider : ExerciseProvider<AirBalloonData, List<AirBalloonExercise>>, IGameExerciseProvider
    {
        private readonly List<Word> _content = new List<Word>();

        /// <summary>
        /// Returns false while the data isn't loaded; otherwise it returns true as soon as one
        /// group covers the theme.
        /// </summary>
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                foreach (WordGroup group in Data.WordGroups)
                {
                    if (PerformThemeCheck(group, theme))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Inclusive on both ends: a group with StartTheme 3 and EndTheme 5 matches themes 3, 4 and
        /// 5.
        /// </summary>
        private bool PerformThemeCheck(WordGroup group, int theme)
        {
            return group.StartTheme <= theme && group.EndTheme >= theme;
        }

        protected override string BundleName { get { return "airballoon"; } }

        /// <summary>
        /// A single kept word counts as loaded; if the filters keep zero words, this stays false.
        /// </summary>
        protected override bool IsContentLoaded { get { return _content.Count > 0; } }

        protected override void ParseData(AirBalloonData data, AssetBundle bundle)
        {
            foreach (WordGroup group in data.WordGroups)
            {
                if (PerformThemeCheck(group, ElviTraSettings.Theme))
                {
                    foreach (Word word in group.Words)
                    {
                        if (!AirBalloonController.IsBasicMode || word.IsBasic)
                        {
                            // A word found in two matching groups is added twice, which raises its
                            // odds of being drawn.
                            _content.Add(word);
                        }
                    }
                }
            }
        }

        protected override List<AirBalloonExercise> CreateExercise()
        {
            List<AirBalloonExercise> exercises = new List<AirBalloonExercise>();

            Word lastSelectedWord = null;
            for (int i = 0; i < AirBalloonController.NumberOfExercises; ++i)
            {
                Word selectedWord;
                // Avoids the same word twice in a row, but words may still repeat later. A single
                // word in the content is given every time.
                do
                {
                    // Random.Range with ints excludes the upper bound, so the index runs from 0 to
                    // Count - 1; the list needs at least one word.
                    selectedWord = _content[Random.Range(0, _content.Count)];
                }
                while (selectedWord == lastSelectedWord && _content.Count > 1);

                exercises.Add(new AirBalloonExercise(selectedWord.Value, _audioClips.FindByName(selectedWord.Audio)));
                lastSelectedWord = selectedWord;
            }

            return exercises;
        }
    }
}
