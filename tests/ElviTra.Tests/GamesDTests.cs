/*
 * Exercise-provider tests for SoupFest, Theater and ThrowGame, plus Theater stage behaviour.
 * Providers come from ProviderLocator and are loaded for theme 1 through Game.LoadContent. For the
 * stage tests, Slot builds a slot hierarchy, and OnStage assembles those slots under a position
 * controller, starts an act with a hand-made exercise, runs a scenario, and tears the stage down.
 * Beam reads a slot's light beam so the scenarios can tell which slot is lit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideTra;
using PrideTra.Games.SoupFest;
using PrideTra.Games.Theater;
using PrideTra.Games.ThrowGame;
using PrideTra.Messages;
using UnityEngine;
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
            // Writes a card as text/image/audio, where a missing image or audio gives an empty
            // part; "/hond/" is a card with only an image.
            Func<SoupFestConcept, string> card = c => c.Text + "/" + c.Image?.name + "/" + c.Audio?.name;
            // Six draws; each must be one of the two tag pairs.
            foreach (SoupFestExercise exercise in Enumerable.Range(0, 6).Select(i => provider.GetExercise()))
            {
                // The first collection's tag selects the expected second tag and both card lists.
                string[] expected = theme[exercise.FirstCollection.Tag];
                Assert.Equal(expected[0], exercise.SecondCollection.Tag);
                Assert.Equal("tag_" + exercise.FirstCollection.Tag, exercise.FirstCollection.Audio.name);
                Assert.Equal("tag_" + expected[0], exercise.SecondCollection.Audio.name);
                Assert.True(exercise.SecondCollection.HasOwnTag);
                Assert.Null(exercise.NegateAudio);
                Assert.Equal(expected[1], string.Join(" ", exercise.FirstCollection.Concepts.Select(card)));
                Assert.Equal(expected[2], string.Join(" ", exercise.SecondCollection.Concepts.Select(card)));
                // provider.Concepts holds the cards of both collections together.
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

            // A second call returns the same exercise object.
            Assert.Same(exercise, provider.GetExercise());
            Assert.Equal(new[]
            {
                "Vos vos_portret: vos_staan vos_zwaaien vos_springen",
                "Beer beer_portret: beer_staan beer_zitten",
                "Uil uil_portret: uil_staan uil_vliegen",
                "Egel egel_portret: egel_staan egel_rollen"
            }, exercise.Characters.Select(c => $"{c.Name} {c.Portrait.name}: {string.Join(" ", c.AllPoses.Select(p => p.Name))}"));
            // Each pose's image carries the pose's name.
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
            // Mode is static and must be Word once theme 1 is loaded.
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

        /// <summary>A stage slot holding one character, built as the Theater scene holds them.</summary>
        static TheaterPosition Slot(GameObject stage, string name)
        {
            // Slot, then character, then anchor: the character and its parts hang below the slot.
            GameObject slot = Game.Object(name, stage.transform);
            GameObject character = Game.Object(name + " character", slot.transform);
            Transform anchor = Game.Object("anchor", character.transform).transform;
            // Each part is its own child of the anchor with a FlipReactor.
            FlipReactor Reactor(string part) => Game.Object(part, anchor).AddComponent<FlipReactor>();
            character.AddComponent<Collider>();
            character.AddComponent<Draggable>();
            // The character's private anchors, buttons and slider are set to the objects just
            // made.
            Game.Add<TheaterCharacter>(character, ("_generalAnchor", anchor), ("_poseAnchor", Reactor("poses")), ("_removeButton", Reactor("remove")),
                ("_flipButton", Reactor("flip")), ("_elementSlider", Game.Object("slider", anchor).transform));
            // The beam is a child named "beam", which Beam below finds by name.
            return Game.Add<TheaterPosition>(slot, ("_lightBeam", Game.Object("beam", slot.transform)));
        }

        /// <summary>Builds the slots, starts an act with the exercise's characters and runs the scenario; then clears the stage.</summary>
        static void OnStage(string[] slots, string[] characters, Action<TheaterPosition[], CharacterData[]> scenario)
        {
            Game.Boot();
            GameObject stage = Game.Object("stage");
            TheaterPosition[] positions = slots.Select(name => Slot(stage, name)).ToArray();
            Game.Add<TheaterPositionController>(stage, ("_positions", positions.ToList()));
            // Each character of the hand-made exercise has one standing pose, with a fresh
            // GameObject as its image.
            var exercise = new TheaterExercise(null);
            foreach (string name in characters)
            {
                var character = new CharacterData(name, null);
                character.AddPose(new PoseData(name + "_staan", new GameObject(name + "_staan"), null));
                exercise.AddCharacter(character);
            }
            // The stage is activated only after all slots and the controller have their fields
            // set.
            stage.SetActive(true);
            try
            {
                // A frame runs before the messages, so the new components have started.
                Player.Frame();
                // The Theater namespace's ExerciseStartedMessage is named in full;
                // PrideTra.Messages is also imported.
                MessageSystem.BroadCastToAll(new PrideTra.Games.Theater.ExerciseStartedMessage(exercise));
                MessageSystem.BroadCastToAll(new NewActStartedMessage());
                scenario(positions, exercise.Characters.ToArray());
            }
            finally
            {
                // Destroy happens at the end of the frame, so a frame is run before the next test.
                UnityEngine.Object.Destroy(stage);
                Player.Frame();
            }
        }

        static GameObject Beam(TheaterPosition slot) => slot.transform.Find("beam").gameObject;

        [Fact]
        public void Theater_ACharacterBoardTap_StandsAndSelectsItsCharacter_WithASlotLeftEmpty()
        {
            OnStage(new[] { "left", "right" }, new[] { "Vos" }, (slots, characters) =>
            {
                // With one character for two slots, a tap on its board stands it in the left slot,
                // active and lit, while the right slot stays dark.
                MessageSystem.BroadCastToAll(new CharacterBoardClickedMessage(characters[0]));

                Assert.True(slots[0].GetComponentInChildren<TheaterCharacter>().IsActive);
                Assert.True(Beam(slots[0]).activeSelf);
                Assert.False(Beam(slots[1]).activeSelf);
            });
        }

        [Fact]
        public void Theater_DraggingAStandingCharacterAlongTheRow_SelectsOnlyIt()
        {
            OnStage(new[] { "left", "middle", "right" }, new[] { "Vos", "Beer", "Uil" }, (slots, characters) =>
            {
                // The fox stands in the left slot and the bear in the middle one.
                MessageSystem.BroadCastToAll(new CharacterBoardClickedMessage(characters[0]));
                MessageSystem.BroadCastToAll(new CharacterBoardClickedMessage(characters[1]));
                var selected = new List<string>();
                MessageSystem.GenericCallback<CharacterSelectedMessage> record = (m, s) => selected.Add(m.Character.Name);
                MessageSystem.AddListener(record);
                try
                {
                    // The fox is dragged over the bear's slot, then over the owl's slot.
                    TheaterCharacter fox = slots[0].GetComponentInChildren<TheaterCharacter>();
                    fox.GetComponent<Draggable>().OnBeginDrag(null);
                    // SendMessage calls each slot's OnTriggerEnter with the fox's collider, as the
                    // physics contact would.
                    slots[1].gameObject.SendMessage("OnTriggerEnter", fox.GetComponent<Collider>());
                    slots[2].gameObject.SendMessage("OnTriggerEnter", fox.GetComponent<Collider>());
                }
                finally
                {
                    MessageSystem.RemoveListener(record);
                }

                // Only the fox is selected, once, however many slots it passes over.
                Assert.Equal(new[] { "Vos" }, selected);
                // After the drag the row reads owl, bear, fox from left to right.
                Assert.Equal(new[] { "Uil", "Beer", "Vos" }, slots.Select(s => s.GetComponentInChildren<TheaterCharacter>().Data.Name));
            });
        }
    }
}
