using System;
using System.Collections.Generic;
using System.Linq;
using PrideTra;
using PrideTra.Games.AirBalloon;
using PrideTra.Games.BicycleRace;
using PrideTra.Games.Campfire;
using PrideTra.Games.Cataoke;
using PrideTra.Messages;
using UnityEngine;
using Xunit;
using CataokeObserver = PrideTra.Games.Cataoke.StateObserver;

namespace ElviTra.Tests
{
    /// <summary>AirBalloon, BicycleRace, Campfire and Cataoke: each provider loaded as its scene loads it, giving theme 1's exercises.</summary>
    public class GamesATests
    {
        [Fact]
        public void AirBalloon_GivesTwentyFiveWordsOfTheThemeWithTheirSounds()
        {
            var provider = (AirBalloonExerciseProvider)ProviderLocator.Get(GameNames.AirBalloon);
            Game.LoadContent(provider, 1);

            List<AirBalloonExercise> words = provider.GetExercise();

            var theme = new[] { "maan", "roos", "boom", "vis", "kat", "bal", "mus", "raam" };
            Assert.Equal(AirBalloonController.NumberOfExercises, words.Count);
            Assert.All(words, w => Assert.Contains(w.Question, theme));
            Assert.All(words, w => Assert.Equal(w.Question, w.Audio.name));
            Assert.All(words.Skip(1).Zip(words), pair => Assert.NotEqual(pair.Second.Question, pair.First.Question));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void BicycleRace_GivesTheThemesExercisesWithTheirAnswersOutOfOrder()
        {
            var provider = (BicycleRaceProvider)ProviderLocator.Get(GameNames.BicycleRace);
            Game.LoadContent(provider, 1);

            var exercises = Game.Draw(provider.GetExercise, 10);

            Assert.All(exercises, e => Assert.NotEqual(Enumerable.Range(0, e.Answers.Count), e.Answers.Select(a => a.Index)));
            Assert.Equal(new[]
            {
                ": zaadje plantje bloem",
                "Leg de letters van kat.: k a t",
                "Leg de letters van maan.: m aa n",
                "Leg de letters van vis.: v i s",
                "Maak de zin.: ik zie een kat"
            }, exercises.Select(e => e.SubjectText + ": " + string.Join(" ", e.Answers.OrderBy(a => a.Index).Select(a => a.HasImage ? a.Image.name : a.Text))).Distinct().OrderBy(s => s, StringComparer.Ordinal));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void Campfire_GivesEachWordOfTheThemeWithThreePicturesOfWhichSomeAreRight()
        {
            var provider = (CampfireExerciseProvider)ProviderLocator.Get(GameNames.Campfire);
            Game.LoadContent(provider, 1);

            var wrong = new Dictionary<string, string[]>
            {
                ["kat"] = new[] { "vis1", "boom1", "maan1" },
                ["vis"] = new[] { "boom1", "maan1", "roos1" },
                ["boom"] = new[] { "maan1", "roos1", "kat1" },
                ["maan"] = new[] { "roos1", "kat1", "vis1" },
                ["roos"] = new[] { "kat1", "vis1", "boom1" }
            };
            var exercises = Game.Draw(provider.GetExercise, 20);

            Assert.Equal(wrong.Keys.OrderBy(w => w), exercises.Select(e => e.Question.Value).Distinct().OrderBy(w => w));
            Assert.All(exercises, e =>
            {
                string word = e.Question.Value;
                Assert.Equal(word, e.Question.Audio.name);
                Assert.Equal(3, e.Answers.Select(a => a.Image.name).Distinct().Count());
                Assert.Contains(e.Answers, a => a.IsCorrect);
                Assert.All(e.Answers, a => Assert.Contains(a.Image.name, a.IsCorrect ? new[] { word + "1", word + "2" } : wrong[word]));
            });
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void Cataoke_GivesTheThemesQuestionsEitherWithAnswersOrWithTheAnswerInTheText()
        {
            var provider = (CataokeExerciseProvider)ProviderLocator.Get(GameNames.Cataoke);
            Game.LoadContent(provider, 1);

            var exercises = Game.Draw(provider.GetExercise, 10);

            Assert.Equal(new[]
            {
                "Klik op de kleur. (vraag_kleur) Ik zie een <link=\"answer\">rode</link> bal.",
                "Klik op het dier. (vraag_dier) De <link=\"answer\">kat</link> zit in de boom.",
                "Welk woord begint met m? (vraag_begin_m) 1 right: maan+ roos- vis-",
                "Welk woord heeft een s? (vraag_letter_s) 2 right: kat- maan- roos+ vis+",
                "Welk woord rijmt op kat? (vraag_rijm_kat) 2 right: boom- mat+ rat+ vis-"
            }, exercises.Select(e => $"{e.Question} ({e.Audio.name}) " + (e.AnswersArePartOfText ? e.Text
                : $"{e.CorrectAnswerCount} right: " + string.Join(" ", e.Answers.Select(a => a.Answer + (a.IsCorrect ? "+" : "-")).OrderBy(a => a, StringComparer.Ordinal))))
                .Distinct().OrderBy(s => s, StringComparer.Ordinal));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void Cataoke_ANewObserverLetsInputThroughAfterAGameLeftDuringFeedback()
        {
            var left = new GameObject("left").AddComponent<CataokeObserver>();
            MessageSystem.BroadCastToAll(new AllCatsFeedbackStartedMessage());
            Assert.False(CataokeObserver.UserInputPossible);
            UnityEngine.Object.Destroy(left.gameObject);
            Player.Frame();

            var next = new GameObject("next").AddComponent<CataokeObserver>();
            Assert.True(CataokeObserver.UserInputPossible);
            UnityEngine.Object.Destroy(next.gameObject);
        }
    }
}
