using System;
using System.Collections.Generic;
using System.Linq;
using PrideTra;
using PrideTra.Games.SoupFest;
using PrideTra.Games.Theater;
using PrideTra.Games.ThrowGame;
using Xunit;

namespace ElviTra.Tests
{
    /// <summary>SoupFest, Theater and ThrowGame: each provider loaded as its scene loads it, giving theme 1's exercises.</summary>
    public class GamesDTests
    {
        [Fact]
        public void SoupFest_GivesOneTagCombinationOfTheThemeWithItsCardsShuffledTogether()
        {
            var provider = (SoupFestExerciseProvider)ProviderLocator.Get(GameNames.SoupFest);
            Game.LoadContent(provider, 1);

            // First tag -> second tag, first tag's cards, second tag's cards; a card is text/image/audio.
            var theme = new Dictionary<string, string[]>
            {
                ["dier"] = new[] { "fruit", "kat//kat vis//vis /hond/", "appel//appel peer//peer /banaan/" },
                ["speelgoed"] = new[] { "kleren", "bal//bal pop//pop /auto/", "sok//sok jas//jas /muts/" }
            };
            Func<SoupFestConcept, string> card = c => c.Text + "/" + c.Image?.name + "/" + c.Audio?.name;
            foreach (SoupFestExercise exercise in Enumerable.Range(0, 6).Select(i => provider.GetExercise()))
            {
                string[] expected = theme[exercise.FirstCollection.Tag];
                Assert.Equal(expected[0], exercise.SecondCollection.Tag);
                Assert.Equal("tag_" + exercise.FirstCollection.Tag, exercise.FirstCollection.Audio.name);
                Assert.Equal("tag_" + expected[0], exercise.SecondCollection.Audio.name);
                Assert.True(exercise.SecondCollection.HasOwnTag);
                Assert.Null(exercise.NegateAudio);
                Assert.Equal(expected[1], string.Join(" ", exercise.FirstCollection.Concepts.Select(card)));
                Assert.Equal(expected[2], string.Join(" ", exercise.SecondCollection.Concepts.Select(card)));
                Assert.Equal((expected[1] + " " + expected[2]).Split(' ').OrderBy(s => s), provider.Concepts.Select(card).OrderBy(s => s));
            }
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void Theater_GivesTheThemesStageWithItsCharactersPortraitsAndPoses()
        {
            var provider = (TheaterExerciseProvider)ProviderLocator.Get(GameNames.Theater);
            Game.LoadContent(provider, 1);

            TheaterExercise exercise = provider.GetExercise();

            Assert.Same(exercise, provider.GetExercise());
            Assert.Equal(new[]
            {
                "Vos vos_portret: vos_staan vos_zwaaien vos_springen",
                "Beer beer_portret: beer_staan beer_zitten",
                "Uil uil_portret: uil_staan uil_vliegen",
                "Egel egel_portret: egel_staan egel_rollen"
            }, exercise.Characters.Select(c => $"{c.Name} {c.Portrait.name}: {string.Join(" ", c.AllPoses.Select(p => p.Name))}"));
            Assert.All(exercise.Characters.SelectMany(c => c.AllPoses), p => Assert.Equal(p.Name, p.Image.name));
            Game.AssertContentForThemes(provider);
        }

        [Fact]
        public void ThrowGame_AsksAWordOfTheThemeWithItsPictureAndThreeOtherPictures()
        {
            var provider = (ThrowGameExerciseProvider)ProviderLocator.Get(GameNames.ThrowGame);
            Game.LoadContent(provider, 1);

            // Each word of theme 1 has the picture of the same name.
            var theme = new[] { "kat", "vis", "boom", "maan", "roos", "bal" };
            Assert.Equal(ThrowGameMode.Word, ThrowGameController.Mode);
            foreach (ThrowGameQuestion question in Enumerable.Range(0, 6).Select(i => provider.GetExercise()))
            {
                Assert.Contains(question.Question, theme);
                Assert.Equal(question.Question, question.CorrectAnswer.name);
                string[] wrong = question.WrongAnswers.Select(t => t.name).ToArray();
                Assert.Equal(3, wrong.Distinct().Count());
                Assert.All(wrong, w => Assert.Contains(w, theme));
                Assert.DoesNotContain(question.Question, wrong);
            }
            Game.AssertContentForThemes(provider);
        }
    }
}
