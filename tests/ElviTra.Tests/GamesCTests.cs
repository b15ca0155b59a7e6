/*
 * Exercise-provider tests for MoleTunnel, Platformer and RaftingCrew, plus MoleTunnel's input
 * observer and RaftingCrew's mouse sounds. Providers come from ProviderLocator and are loaded for
 * theme 1 through Game.LoadContent. Repeated draws are then checked against hand-written answer
 * pools keyed by a formatted question. The observer test checks the static UserInputPossible flag
 * across observers. The sound test watches the AudioSourcePool for the "Transition" clip after
 * each mouse message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideTra;
using PrideTra.Audio;
using PrideTra.Games.MoleTunnel;
using PrideTra.Games.Platformer;
using PrideTra.Games.RaftingCrew;
using PrideTra.Messages;
using UnityEngine;
using Xunit;
using MoleTunnelObserver = PrideTra.Games.MoleTunnel.StateObserver;

namespace ElviTra.Tests
{
    /// <summary>MoleTunnel, Platformer and RaftingCrew: each provider loaded as its scene loads it, giving theme 1's exercises.</summary>
    public class GamesCTests
    {
        [Fact]
        public void MoleTunnel_GivesEachQuestionOfTheThemeWithItsRightAnswerAndThreeWrongOnes()
        {
            var provider = (MoleTunnelExerciseProvider)ProviderLocator.Get(GameNames.MoleTunnel);
            Game.LoadContent(provider, 1);

            var answers = new Dictionary<string, string[]>
            {
                ["Welk woord rijmt op maan? maan (vraag_rijm_maan/maan)"] = new[] { "+baan", "-boom", "-vis", "-roos", "-kat" },
                ["Wat eet de hond? [hond] (vraag_eet_hond/hond)"] = new[] { "+[bot]", "-[gras]", "-[wortel]", "-[kaas]" },
                ["Welk woord begint met k? k (vraag_begin_k/k)"] = new[] { "+kat", "-maan", "-vis", "-roos" },
                ["Wat eet de muis? [muis] (vraag_eet_muis/muis)"] = new[] { "+[kaas]", "-[gras]", "-[bot]", "-[wortel]" },
                ["Welk woord rijmt op vis? vis (vraag_rijm_vis/vis)"] = new[] { "+mis", "-kat", "-boom", "-maan" }
            };
            // Key for an exercise: question text, then the subject as [image name] or text, then
            // both audio names; it must match a key of answers.
            Func<MoleTunnelExercise, string> question = e => $"{e.Question} {(e.HasImage ? $"[{e.SubjectImage.name}]" : e.SubjectText)} ({e.QuestionAudio.name}/{e.WordAudio.name})";
            var exercises = Game.Draw(provider.GetExercise, 10);

            Assert.Equal(answers.Keys.OrderBy(q => q), exercises.Select(question).Distinct().OrderBy(q => q));
            Assert.All(exercises, e =>
            {
                var gifts = e.Answers.Select(a => (a.IsCorrect ? "+" : "-") + (a.HasImage ? $"[{a.Image.name}]" : a.Text)).ToList();
                // Exactly four answers, all different, one of them right, and all taken from that
                // question's pool. The rhyme on maan lists five, so one of its four wrong answers
                // is left out.
                Assert.Equal(4, gifts.Count);
                Assert.Equal(gifts, gifts.Distinct());
                Assert.Single(gifts, g => g.StartsWith("+"));
                // Assert.Subset takes the superset first: every answer given must be in the pool.
                Assert.Subset(answers[question(e)].ToHashSet(), gifts.ToHashSet());
            });
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void MoleTunnel_ANewObserverHoldsInputBackAfterAGameLeftWithInputOpen()
        {
            // A plain object with Destroy(); digging completing opens the static input flag.
            var left = new MoleTunnelObserver();
            MessageSystem.BroadCastToAll(new DiggingCompletedMessage());
            Assert.True(MoleTunnelObserver.UserInputPossible);
            left.Destroy();

            var next = new MoleTunnelObserver();
            // The next observer starts with input closed even though the last one left it open.
            Assert.False(MoleTunnelObserver.UserInputPossible);
            next.Destroy();
        }

        [Fact]
        public void Platformer_GivesOnlyTheThemesWordsEachOneToThreeTimesAmongSixWithWrongLookAlikes()
        {
            var provider = (PlatformerExerciseProvider)ProviderLocator.Get(GameNames.Platformer);
            // Theme 2 is loaded before theme 1, so a second load must replace the first theme's
            // words.
            Game.LoadContent(provider, 2);
            Game.LoadContent(provider, 1);

            var wrong = new Dictionary<string, string[]>
            {
                ["kat"] = new[] { "kar", "tak", "kam" },
                ["vis"] = new[] { "vos", "mis", "wis" },
                ["maan"] = new[] { "man", "baan", "raam" },
                ["roos"] = new[] { "boos", "rook", "rood" },
                ["boom"] = new[] { "boon", "room", "bom" }
            };
            // Sixty draws, so all five words turn up.
            var exercises = Game.Draw(provider.GetExercise, 60);

            Assert.Equal(wrong.Keys.OrderBy(w => w), exercises.Select(e => e.Question).Distinct().OrderBy(w => w));
            Assert.All(exercises, e =>
            {
                Assert.Equal(e.Question, e.Audio.name);
                Assert.Equal(PlatformerController.NumberOfAnswers, e.Answers.Count);
                Assert.InRange(e.CorrectAnswerCount, 1, PlatformerController.MaxCorrectAnswers);
                // CorrectAnswerCount is how many answers equal the word itself, between 1 and
                // MaxCorrectAnswers; the rest come from its look-alikes.
                Assert.Equal(e.CorrectAnswerCount, e.Answers.Count(a => a == e.Question));
                Assert.All(e.Answers.Where(a => a != e.Question), a => Assert.Contains(a, wrong[e.Question]));
            });
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void RaftingCrew_GivesTheThemesThirteenWordsAndPicturesWithTheirSoundsOutOfOrder()
        {
            var provider = (RaftingCrewProvider)ProviderLocator.Get(GameNames.RaftingCrew);
            Game.LoadContent(provider, 1);

            RaftingCrewExercise exercise = provider.GetExercise();

            var theme = new[] { "boot", "vis", "zee", "zon", "[schat]", "kaart", "[anker]", "golf", "wind", "zeil", "touw", "[vlag]", "haai" };
            var answers = exercise.Answers.Select(a => (a.HasImage ? $"[{a.Image.name}]" : a.Text) + "/" + a.Audio.name).ToList();
            // An image answer is written "[name]" and a text answer as its text. Each must carry
            // audio of the bare name, e.g. "[anker]/anker".
            Assert.Equal(theme.Select(a => a + "/" + a.Trim('[', ']')).OrderBy(a => a), answers.OrderBy(a => a));
            // The answers as given are not in the order of the list above.
            Assert.NotEqual(theme, answers.Select(a => a.Split('/')[0]));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void RaftingCrew_AMouseSoundPlaysAtTheVolumeSetForIt()
        {
            Game.Boot();
            var mouse = new GameObject("mouse");
            // The mouse stays inactive while JsonUtility fills its private volume and clip fields,
            // so it wakes with them set.
            mouse.SetActive(false);
            JsonUtility.FromJsonOverwrite("{\"_pickUpVolume\": 0.3, \"_pickUpClips\": [\"Transition\"], \"_landVolume\": 0.6, \"_landClips\": [\"Transition\"]}",
                mouse.AddComponent<MouseAudioHandler>());
            mouse.SetActive(true);
            // Volumes of the pool's AudioSources that are now playing the "Transition" clip.
            Func<float[]> playing = () => AudioSourcePool.Instance.gameObject.GetComponents<AudioSource>()
                .Where(s => s.isPlaying && s.clip.name == "Transition").Select(s => s.volume).ToArray();

            MessageSystem.BroadCastToAll(new MousePickedUpMessage());
            Assert.Equal(new[] { 0.3f }, playing());
            // A second passes, after which the check below finds a single source playing, at the
            // landing volume only.
            Player.RunFor(1f);
            MessageSystem.BroadCastToAll(new MouseLandedOnRaftMessage());
            Assert.Equal(new[] { 0.6f }, playing());
            UnityEngine.Object.Destroy(mouse);
        }
    }
}
