/*
 * Keeps, for each subject, the games whose exercise provider has content for the current theme.
 * After StartListening, each ThemeChangedMessage rebuilds this in a global coroutine, stopping any
 * rebuild still in progress. Before the first rebuild, queries see an empty result, and during a
 * rebuild they see a partly filled one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra
{
    public static class GameFilter
    {
        private static Dictionary<SubjectName, List<GameData>> _filteredGames = new Dictionary<SubjectName, List<GameData>>();

        private static Coroutine _filterGamesRoutine;

        public static void StartListening()
        {
            MessageSystem.AddListener<ThemeChangedMessage>(OnThemeChanged);
        }

        public static void StopListening()
        {
            MessageSystem.RemoveListener<ThemeChangedMessage>(OnThemeChanged);
        }

        public static List<SubjectName> GetValidSubjects()
        {
            return new List<SubjectName>(_filteredGames.Keys);
        }

        public static bool HasGames(SubjectName subject)
        {
            // A subject is added as a key only once one of its games passes the filter, so
            // GetValidSubjects lists only subjects that have games.
            return _filteredGames.ContainsKey(subject) && _filteredGames[subject].Count > 0;
        }

        private static void OnThemeChanged(ThemeChangedMessage message, object sender)
        {
            CoroutineRunner.StopRoutine(_filterGamesRoutine);
            _filterGamesRoutine = CoroutineRunner.StartGlobalRoutine(DoFilterGames());
        }

        private static IEnumerator DoFilterGames()
        {
            // Replaced rather than cleared, so the previous result is dropped as soon as a rebuild
            // starts.
            _filteredGames = new Dictionary<SubjectName, List<GameData>>();
            foreach (var subject in System.Enum.GetValues(typeof(SubjectName)))
            {
                var gameDataList = SubjectGameMapping.GetGames((SubjectName)subject);
                foreach (var data in gameDataList)
                {
                    var exerciseProvider = ProviderLocator.Get(data.Name);
                    // Waits one frame at a time until the provider reports its data loaded, so a
                    // rebuild can span many frames.
                    while (!exerciseProvider.IsDataLoaded)
                        yield return null;

                    if (exerciseProvider.HasContentForTheme(ElviTraSettings.Theme))
                    {
                        if (!_filteredGames.ContainsKey((SubjectName)subject))
                            _filteredGames.Add((SubjectName)subject, new List<GameData>());

                        _filteredGames[(SubjectName)subject].Add(data);
                    }
                }
            }
        }
    }
}
