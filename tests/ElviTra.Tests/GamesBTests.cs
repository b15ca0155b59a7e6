/*
 * Exercise-provider tests for ChickenCoop, FlashCards letters and words, and KittenRescue, plus
 * the balloon pendulum from KittenRescue. Each provider comes from ProviderLocator and is loaded
 * with theme 1 through Game.LoadContent. Draws are then checked against hand-written expectations
 * for the theme's content. The pendulum test builds two balloons on one anchor, runs 200 frames,
 * and reads back their settled tilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideTra;
using PrideTra.Games;
using PrideTra.Games.ChickenCoop;
using PrideTra.Games.FlashCards;
using PrideTra.Games.KittenRescue;
using UnityEngine;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>ChickenCoop, FlashCards (letters and words) and KittenRescue: each provider loaded as its scene loads it, giving theme 1's exercises.</summary>
    public class GamesBTests
    {
        [Fact]
        public void ChickenCoop_GivesEachWordOfTheThemeOnceWithItsUnitsAndDistractors()
        {
            var provider = (ChickenCoopExerciseProvider)ProviderLocator.Get(GameNames.ChickenCoop);
            Game.LoadContent(provider, 1);

            var words = new[] { "m/aa/n", "r/aa/m", "v/i/s", "k/i/p", "m/i/s/t" };
            var letters = new[] { "m", "aa", "n", "r", "s", "v", "i", "k", "t", "p" };
            var exercises = Game.Draw(provider.GetExercise, 5);

            // Five draws cover the five words exactly once each; every word is written as its
            // units joined by "/".
            Assert.Equal(words.OrderBy(w => w), exercises.Select(e => string.Join("/", e.CorrectLetters)).OrderBy(w => w));
            Assert.All(exercises, e =>
            {
                Assert.Equal(e.WordToSpell, e.Audio.name);
                Assert.Equal(string.Concat(e.CorrectLetters), e.WordToSpell);
                var distractors = e.LettersPresented.ToList();
                // Removing each correct unit once leaves only the distractors; Remove returns
                // false if a unit is missing or appears too few times.
                Assert.All(e.CorrectLetters, unit => Assert.True(distractors.Remove(unit)));
                // At most four distractors and at most eight cards: "m/i/s/t" has 4 units, so
                // Math.Min(4, 8 - 4) = 4 and 8 cards are shown.
                Assert.Equal(Math.Min(4, 8 - e.CorrectLetters.Length), distractors.Count);
                Assert.All(distractors, d => Assert.Contains(d, letters));
                // At least one distractor is not one of the word's own units.
                Assert.Contains(distractors, d => !e.CorrectLetters.Contains(d));
            });

            // A sixth draw, after the five words, must still return; reloading with theme 3 then
            // makes "zon" the first word.
            provider.GetExercise();
            Game.LoadContent(provider, 3);
            Assert.Equal("zon", provider.GetExercise().WordToSpell);
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void FlashCardsLetters_ShowsTheThemesLettersShuffled()
        {
            var provider = (FlashCardsLetterExerciseProvider)ProviderLocator.Get(GameNames.FlashCardsLetters);
            AssertTenCardsOfTheme(provider, "m", "aa", "r", "s", "v", "i", "k", "t", "p", "n");
        }

        [Fact]
        public void FlashCardsWords_ShowsTheThemesWordsShuffled()
        {
            var provider = (FlashCardsWordExerciseProvider)ProviderLocator.Get(GameNames.FlashCardsWords);
            AssertTenCardsOfTheme(provider, "maan", "raam", "vis", "kip", "kat", "mist", "kaas", "pan", "sap", "tak");
        }

        [Fact]
        public void KittenRescue_GivesTheThemesQuestionsWithTheirPictureAndOneRightAndOneWrongCategory()
        {
            var provider = (KittenRescueExerciseProvider)ProviderLocator.Get(GameNames.KittenRescue);
            Game.LoadContent(provider, 1);

            var categories = new Dictionary<string, string>
            {
                ["maan"] = "aa oo",
                ["vis"] = "i ie",
                ["kip"] = "i aa",
                ["roos"] = "oo aa",
                ["raam"] = "aa i"
            };
            // Twice the game's exercise count, so that all five questions turn up.
            var exercises = Game.Draw(provider.GetExercise, 2 * KittenRescueController.NbExercises);

            Assert.Equal(categories.Keys.OrderBy(q => q), exercises.Select(e => e.Question.Value).Distinct().OrderBy(q => q));
            Assert.All(exercises, e =>
            {
                string question = e.Question.Value;
                Assert.Equal(question, e.Question.Image.name);
                Assert.Equal("q_" + question, e.Question.Audio.name);
                // Each category string is the right category, then the wrong one.
                Assert.Equal(categories[question], e.CorrectAnswer.Value + " " + e.WrongAnswer.Value);
                Assert.Equal("c_" + e.CorrectAnswer.Value, e.CorrectAnswer.Audio.name);
                Assert.Equal("c_" + e.WrongAnswer.Value, e.WrongAnswer.Audio.name);
            });
            // Consecutive exercises are never the same object.
            Assert.All(exercises.Skip(1).Zip(exercises), pair => Assert.NotSame(pair.Second, pair.First));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void KittenRescue_ABalloonTiltsTowardItsAnchorOnEitherSideAndSettlesThere()
        {
            var settings = (PendulumSettings)ScriptableObject.CreateInstance(typeof(PendulumSettings));
            // Setting the private _upwardForce to 0 leaves only the rope to set the lean.
            JsonUtility.FromJsonOverwrite("{\"_upwardForce\": 0}", settings);
            var anchor = new GameObject("anchor").transform;
            // The balloons hang 1 left and 1 right of the anchor at 1 up, a 45-degree lean; atan(1
            // / 1) = 45.
            var balloons = new[] { -1f, 1f }.Select(x =>
            {
                var balloon = Game.Add<PendulumSolver>(new GameObject("balloon"), ("_settings", settings));
                balloon.SetAnchor(anchor);
                balloon.transform.position = new Vector3(x, 1, 0);
                return balloon;
            }).ToList();

            for (int i = 0; i < 200; i++)
                Player.Frame();

            // The rope leans 45 degrees; a quarter of that is carried into the tilt.
            Assert.Equal(11.25, balloons[0].transform.rotation.eulerAngles.z, 0.1);
            // The right balloon tilts -11.25 degrees, which eulerAngles reports as 348.75, since
            // it gives angles from 0 to 360.
            Assert.Equal(360 - 11.25, balloons[1].transform.rotation.eulerAngles.z, 0.1);
            balloons.ForEach(b => UnityEngine.Object.Destroy(b.gameObject));
            UnityEngine.Object.Destroy(anchor.gameObject);
        }

        /// <summary>A game's ten cards for theme 1: one shuffled pass over the theme's cards (the letters skip the first), never one twice in a row.</summary>
        static void AssertTenCardsOfTheme(ExerciseProvider<RenlaLor.FlashCards.FlashCardsGameData, FlashCardsExercise> provider, params string[] theme)
        {
            Game.LoadContent(provider, 1);

            var cards = Game.Draw(() => provider.GetExercise().Exercise, 10);

            Assert.All(cards, c => Assert.Contains(c, theme));
            // The first nine cards are all different; the message lists the cards if they are not.
            Assert.True(cards.Take(9).Distinct().Count() == 9, string.Join(" ", cards));
            Assert.All(cards.Skip(1).Zip(cards), pair => Assert.NotEqual(pair.Second, pair.First));
            // The cast picks the IGameExerciseProvider form of AssertContentForThemes for the
            // generic provider.
            Game.AssertContentForThemes((IGameExerciseProvider)provider);
        }
    }
}
