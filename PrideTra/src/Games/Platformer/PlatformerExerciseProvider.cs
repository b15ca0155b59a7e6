/*
 * Supplies platformer exercises from the "platformer" asset bundle. ParseData keeps the word
 * groups whose theme range contains ElviTraSettings.Theme. CreateExercise picks a random kept
 * group and places between one and MaxCorrectAnswers copies of its question word, filling the
 * remaining NumberOfAnswers slots with random wrong words. HasContentForTheme checks the loaded
 * data for a group covering a given theme.
 */
using RenlaLor.Platformer;
using PrideTra.Games.Platformer;
using PrideTra.Helpers;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerExerciseProvider : ExerciseProvider<PlatformerData, PlatformerExercise>, IGameExerciseProvider
    {
        /// <summary>
        /// Static and shared by every provider instance; ParseData refills it for the theme of each
        /// load.
        /// </summary>
        private static readonly List<WordGroup> _platformerContent = new List<WordGroup>();

        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (IsDataLoaded)
            {
                foreach (var group in Data.WordGroups)
                {
                    if (PerformThemeCheck(group, theme))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool PerformThemeCheck(WordGroup group, int theme)
        {
            // Inclusive at both ends: a group spanning themes 2 to 4 matches 2, 3 and 4.
            return group.StartTheme <= theme && group.EndTheme >= theme;
        }

        protected override bool IsContentLoaded
        {
            get
            {
                // Content counts as loaded only if some group matched the theme during the last
                // ParseData.
                return _platformerContent.Count > 0;
            }
        }

        protected override string BundleName
        {
            get
            {
                return "platformer";
            }
        }

        protected override void ParseData(PlatformerData data, AssetBundle bundle)
        {
            // Cleared first so a reload for another theme drops groups from the previous one.
            _platformerContent.Clear();
            foreach (var group in data.WordGroups)
            {
                if (PerformThemeCheck(group, ElviTraSettings.Theme))
                {
                    _platformerContent.Add(group);
                }
            }
        }

        protected override PlatformerExercise CreateExercise()
        {
            var group = _platformerContent[UnityEngine.Random.Range(0, _platformerContent.Count)];
            // Integer Random.Range excludes its upper bound, hence the +1: with MaxCorrectAnswers
            // 3, it yields 1, 2 or 3.
            var amountOfCorrectWords = UnityEngine.Random.Range(1, PlatformerController.MaxCorrectAnswers + 1);

            var words = new List<string>();
            for (var j = 0; j < PlatformerController.NumberOfAnswers; j++)
            {
                // The first amountOfCorrectWords slots hold the question word itself. For example,
                // with 2 correct words out of 6 answers, slots 0–1 hold the question and slots 2–5
                // hold random wrong words, which may repeat.
                var word = j < amountOfCorrectWords ? group.Question : group.WrongWords[UnityEngine.Random.Range(0, group.WrongWords.Count)].Value;
                words.Add(word);
            }

            return new PlatformerExercise(group.Question, words, amountOfCorrectWords, _audioClips.FindByName(group.Audio));
        }
    }
}
