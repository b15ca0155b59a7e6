/*
 * Exercise-provider tests for AirBalloon, BicycleRace, Campfire and Cataoke, plus Cataoke's input
 * observer and cat. Providers come either from ProviderLocator with their real content or from a
 * new instance fed inline XML through the local LoadContent helper, which sets the provider's
 * non-public Data before Game.LoadContent runs. The Cataoke tests build scene objects by hand,
 * broadcast messages through MessageSystem, and advance frames with Player. They always undo
 * static state such as listeners, ExerciseController.CurrentExercise and log handlers in finally
 * blocks, so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using PrideTra;
using PrideTra.Games;
using PrideTra.Games.AirBalloon;
using PrideTra.Games.BicycleRace;
using PrideTra.Games.Campfire;
using PrideTra.Games.Cataoke;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CataokeBoard = PrideTra.Games.Cataoke.AnswerBoard;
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
            // Skip(1).Zip(words) pairs each word with the one before it: for a, b, c the pairs are
            // (b, a) and (c, b), so no word may follow itself.
            Assert.All(words.Skip(1).Zip(words), pair => Assert.NotEqual(pair.Second.Question, pair.First.Question));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void AirBalloon_GivesTheOnlyWordOfTheThemeEveryTime()
        {
            var provider = new AirBalloonExerciseProvider();
            // One word for theme 1, so every exercise can only repeat it; this shows that the
            // no-repeat rule above gives way when no other word exists.
            LoadContent(provider, "<AirBalloonData><WordGroups><WordGroup><Words><Word IsBasic=\"true\" Value=\"maan\" Audio=\"maan\" /></Words>"
                + "<StartTheme>1</StartTheme><EndTheme>1</EndTheme></WordGroup></WordGroups></AirBalloonData>");

            List<AirBalloonExercise> words = Game.Finishes(provider.GetExercise);

            Assert.Equal(Enumerable.Repeat("maan", AirBalloonController.NumberOfExercises), words.Select(w => w.Question));
        }

        [Fact]
        public void BicycleRace_GivesTheThemesExercisesWithTheirAnswersOutOfOrder()
        {
            var provider = (BicycleRaceProvider)ProviderLocator.Get(GameNames.BicycleRace);
            Game.LoadContent(provider, 1);

            var exercises = Game.Draw(provider.GetExercise, 10);

            // Each answer's Index gives its place in the data; comparing the Index sequence with
            // 0..Count-1 asserts that no drawn exercise keeps its answers in that order.
            Assert.All(exercises, e => Assert.NotEqual(Enumerable.Range(0, e.Answers.Count), e.Answers.Select(a => a.Index)));
            // Ordering the answers by Index restores the data order, and image answers show their
            // image name. Distinct merges the ten draws, and ordinal sorting puts the exercise
            // with an empty subject text, which starts with ": ", first.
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
        public void BicycleRace_GivesAnExerciseOfOneAnswerAsItIs()
        {
            var provider = new BicycleRaceProvider();
            LoadContent(provider, "<BicycleRaceData><Exercises><Exercise StartTheme=\"1\" EndTheme=\"1\"><SubjectText>Leg de letter.</SubjectText>"
                + "<Answers><Answer Value=\"a\" /></Answers></Exercise></Exercises></BicycleRaceData>");

            BicycleRaceExercise exercise = Game.Finishes(provider.GetExercise);

            Assert.Equal("a", Assert.Single(exercise.Answers).Text);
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
                // Three distinct pictures per exercise. A right picture is the word's own,
                // numbered 1 or 2, and a wrong one comes from that word's list above.
                Assert.Equal(3, e.Answers.Select(a => a.Image.name).Distinct().Count());
                Assert.Contains(e.Answers, a => a.IsCorrect);
                Assert.All(e.Answers, a => Assert.Contains(a.Image.name, a.IsCorrect ? new[] { word + "1", word + "2" } : wrong[word]));
            });
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void Campfire_GivesNoExerciseWhenNoneOfTheThemeHasThreePictures()
        {
            var provider = new CampfireExerciseProvider();
            // The only exercise has one right and one wrong picture, fewer than the three pictures
            // an exercise needs.
            LoadContent(provider, "<CampfireData><Exercises><Exercise Word=\"kat\" StartTheme=\"1\" EndTheme=\"1\" Audio=\"kat\">"
                + "<CorrectAnswers><Answer Image=\"kat1\" /></CorrectAnswers><WrongAnswers><Answer Image=\"vis1\" /></WrongAnswers></Exercise></Exercises></CampfireData>");
            // A draw that tries again without end is held at its hundredth try, so that it fails the
            // test instead of overflowing the stack.
            int tries = 0;
            Application.LogCallback hold = (text, trace, type) => { if (text.StartsWith("Not enough wrong answers") && ++tries == 100) Thread.Sleep(Timeout.Infinite); };
            Application.logMessageReceived += hold;
            try
            {
                // With no usable exercise the provider is expected to return null.
                Assert.Null(Game.Finishes(provider.GetExercise));
            }
            finally
            {
                // The handler is static on Application, so it is removed even when the assertion
                // fails.
                Application.logMessageReceived -= hold;
            }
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
            // UserInputPossible is static: feedback starting closes it, and the observer is then
            // destroyed with input still closed.
            var left = new GameObject("left").AddComponent<CataokeObserver>();
            MessageSystem.BroadCastToAll(new AllCatsFeedbackStartedMessage());
            Assert.False(CataokeObserver.UserInputPossible);
            UnityEngine.Object.Destroy(left.gameObject);
            // Object.Destroy takes effect at the end of the frame, so a frame is run before the
            // next observer is made.
            Player.Frame();

            var next = new GameObject("next").AddComponent<CataokeObserver>();
            // The new observer opens input again instead of inheriting the closed state.
            Assert.True(CataokeObserver.UserInputPossible);
            UnityEngine.Object.Destroy(next.gameObject);
        }

        [Fact]
        public void Cataoke_ACatIsHeardOnlyWhenItsBoardTakesAClick()
        {
            var provider = new CataokeExerciseProvider();
            Game.LoadContent(provider, 1);
            // The exercise must have its answers apart from the text, because SetAnswer below
            // takes one of its Answers.
            ExerciseController.CurrentExercise = Game.Draw(provider.GetExercise, 5).First(e => !e.AnswersArePartOfText);
            var observer = new GameObject("observer").AddComponent<CataokeObserver>();
            // A cat and its board as the scene holds them.
            var cat = new GameObject("cat");
            // The cat stays inactive while its parts are added, so its components wake only once
            // the board, text and private field are in place.
            cat.SetActive(false);
            cat.AddComponent<Animator>();
            var board = new GameObject("board");
            board.transform.SetParent(cat.transform);
            board.AddComponent<Animator>();
            new GameObject("text").AddComponent<Text>().transform.SetParent(board.transform);
            var answerBoard = board.AddComponent<CataokeBoard>();
            // The Cat is added with answerBoard given for its _associatedAnswerBoard field.
            var singer = Game.Add<Cat>(cat, ("_associatedAnswerBoard", answerBoard));
            cat.SetActive(true);
            var heard = new List<string>();
            MessageSystem.GenericCallback<BoardClickedMessage> clicked = (m, s) => heard.Add("board clicked");
            MessageSystem.GenericCallback<CorrectBoardAnswerMessage> correct = (m, s) => heard.Add("correct");
            MessageSystem.AddListener(clicked);
            MessageSystem.AddListener(correct);
            try
            {
                // Clicked before its board has an answer, then while the camera moves: not heard.
                singer.OnPointerClick(null);
                singer.SetAnswer(ExerciseController.CurrentExercise.Answers.First(a => a.IsCorrect));
                // 0.1 seconds of play pass between setting the answer and the camera starting to
                // move.
                Player.RunFor(0.1f);
                MessageSystem.BroadCastToAll(new CameraMoveStartedMessage());
                singer.OnPointerClick(null);
                MessageSystem.BroadCastToAll(new CameraMoveCompletedMessage());
                // Clicked with the board up: the right answer, once, also when its board is clicked after.
                singer.OnPointerClick(null);
                // The animation event that the positive maw animation would raise is called
                // directly.
                singer.OnPositiveMawCompletedAnimEvent();
                answerBoard.OnPointerClick(null);
            }
            finally
            {
                MessageSystem.RemoveListener(clicked);
                MessageSystem.RemoveListener(correct);
                UnityEngine.Object.Destroy(cat);
                UnityEngine.Object.Destroy(observer.gameObject);
                // A frame is run so the destroyed cat and observer are gone before the shared
                // CurrentExercise is cleared.
                Player.Frame();
                ExerciseController.CurrentExercise = null;
            }

            // Only one "correct" is heard, and no "board clicked": the early click, the click
            // during the camera move and the later board click all went unheard.
            Assert.Equal(new[] { "correct" }, heard);
        }

        /// <summary>Loads a game's content for theme 1 from the given data, as the scene does when the hub has already read it.</summary>
        static void LoadContent<TData, TExercise>(ExerciseProvider<TData, TExercise> provider, string data)
        {
            // Reflection sets the base class's non-public Data property to the XML deserialized as
            // TData, in place of the data the provider would otherwise read.
            typeof(ExerciseProvider<TData, TExercise>).GetProperty("Data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(provider, data.DeserializeXml<TData>());
            Game.LoadContent(provider, 1);
        }
    }
}
