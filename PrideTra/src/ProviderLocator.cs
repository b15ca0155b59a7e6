/*
 * Holds one exercise provider per game, created when the class is first used, and looks them up by
 * game name. LoadAllGameData steps through every provider, asks each one to load its data and
 * advances a shared loading progress by an equal share. It yields a frame between providers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Games.AirBalloon;
using PrideTra.Games.BicycleRace;
using PrideTra.Games.Campfire;
using PrideTra.Games.Cataoke;
using PrideTra.Games.ChickenCoop;
using PrideTra.Games.Platformer;
using PrideTra.Games.KittenRescue;
using PrideTra.Games.MoleTunnel;
using PrideTra.Games.RaftingCrew;
using PrideTra.Games.Theater;
using PrideTra.Games.SoupFest;
using PrideTra.Games.ThrowGame;
using PrideTra.Games.FlashCards;

namespace PrideTra
{
    public static class ProviderLocator
    {
        /// <summary>
        /// Fourteen entries. A game name without an entry makes Get throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<GameNames, IGameExerciseProvider> _providers = new Dictionary<GameNames, IGameExerciseProvider>
        {
            { GameNames.AirBalloon, new AirBalloonExerciseProvider() },
            { GameNames.BicycleRace, new BicycleRaceProvider() },
            { GameNames.Campfire, new CampfireExerciseProvider() },
            { GameNames.Cataoke, new CataokeExerciseProvider() },
            { GameNames.ChickenCoop, new ChickenCoopExerciseProvider() },
            { GameNames.KittenRescue, new KittenRescueExerciseProvider() },
            { GameNames.MoleTunnel, new MoleTunnelExerciseProvider() },
            { GameNames.Platformer, new PlatformerExerciseProvider() },
            { GameNames.RaftingCrew, new RaftingCrewProvider() },
            { GameNames.SoupFest, new SoupFestExerciseProvider() },
            { GameNames.Theater, new TheaterExerciseProvider() },
            { GameNames.ThrowGame, new ThrowGameExerciseProvider() },
            { GameNames.FlashCardsLetters, new FlashCardsLetterExerciseProvider() },
            { GameNames.FlashCardsWords, new FlashCardsWordExerciseProvider() },
        };

        public static IGameExerciseProvider Get(GameNames game)
        {
            return _providers[game];
        }

        public static IEnumerator LoadAllGameData(LoadingProgress loadingProgressObj, float maxNormalizedProgress)
        {
            maxNormalizedProgress = Mathf.Clamp(maxNormalizedProgress, 0f, 1f);
            // The share is split evenly: with the 14 providers and a maximum of 0.7, each step
            // adds 0.05. Clamping to the 0 to 1 range keeps the total within the progress range.
            var increment = _providers.Count > 0 ? maxNormalizedProgress / _providers.Count : maxNormalizedProgress;

            foreach (var pair in _providers)
            {
                pair.Value.LoadData();
                // An empty string is passed as the progress text for every step.
                loadingProgressObj.IncrementNormalized(increment, "");
                yield return null;
            }
        }
    }
}
