/*
 * Loads SoupFest content from the "SoupFest" asset bundle and builds random exercises from it.
 * ParseData keeps only the tag combinations whose theme range includes the current theme setting.
 * CreateExercise picks one of those, turns its first two tags into collections and also puts every
 * concept into one shuffled list, Concepts, which the controller plays through in order.
 */
using PrideTra.Helpers;
using RenlaLor.SoupFest;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class SoupFestExerciseProvider : ExerciseProvider<SoupFestData, SoupFestExercise>, IGameExerciseProvider
    {
        private readonly List<TagCombination> _content = new List<TagCombination>();

        public List<SoupFestConcept> Concepts { get; private set; }

        /// <summary>
        /// Checks the raw loaded data, not the filtered content, so it can answer for any theme. It
        /// returns true at the first combination that covers the theme, and false if none does or
        /// nothing is loaded.
        /// </summary>
        bool IGameExerciseProvider.HasContentForTheme(int theme)
        {
            if (this.IsDataLoaded)
            {
                foreach(var tagCombination in Data.TagCombinations)
                {
                    if(PerformThemeCheck(tagCombination, theme)) { return true; }
                }
            }

            return false;
        }

        /// <summary>
        /// Both ends are inclusive: with StartTheme 2 and EndTheme 4, themes 2, 3 and 4 pass and 5
        /// fails.
        /// </summary>
        private bool PerformThemeCheck(TagCombination combination, int theme)
        {
            return combination.StartTheme <= theme && !(combination.EndTheme < theme);            
        }
        
        protected override bool IsContentLoaded
        {
            get
            {
                return _content.Count > 0;
            }
        }

        protected override string BundleName
        {
            get
            {
                return "SoupFest";
            }
        }

        protected override void ParseData(SoupFestData data, AssetBundle bundle)
        {
            foreach(var tagCombination in data.TagCombinations)
            {
                if(PerformThemeCheck(tagCombination, ElviTraSettings.Theme))
                {
                    _content.Add(tagCombination);
                }
            }
        }

        protected override SoupFestExercise CreateExercise()
        {
            // Sorting by a fresh random key gives a random pick. At least one kept combination
            // with two tags is required, because First throws on an empty sequence.
            var randomTagCombination = _content.OrderBy(combination => UnityEngine.Random.value).First();
            Concepts = new List<SoupFestConcept>();

            var tagOneData = randomTagCombination.Tags[0];
            var tagOneAudio = _audioClips.FindByName(tagOneData.Audio);

            var firstCollection = new SoupFestConceptCollection(tagOneData.Value, tagOneAudio, true);

            foreach(var conceptData in tagOneData.Concepts)
            {
                var concept = GetSoupFestConcept(conceptData);

                firstCollection.Concepts.Add(concept);
                Concepts.Add(concept);
            }
            
            var tagTwoData = randomTagCombination.Tags[1];
            // A second tag with no value of its own reuses the first tag's text, gets no audio and
            // is marked as not having its own tag.
            var hasOwnTag = !string.IsNullOrEmpty(tagTwoData.Value);
            var tagTwoValue = hasOwnTag ? tagTwoData.Value : tagOneData.Value;
            var tagTwoAudio = hasOwnTag ? _audioClips.FindByName(tagTwoData.Audio) : null;
            
            var seconCollection = new SoupFestConceptCollection(tagTwoValue, tagTwoAudio, hasOwnTag);
            
            foreach (var conceptData in tagTwoData.Concepts)
            {
                var concept = GetSoupFestConcept(conceptData);

                seconCollection.Concepts.Add(concept);
                Concepts.Add(concept);
            }

            // Only the combined list is shuffled. Each collection keeps its concepts in data
            // order, and both refer to the same objects.
            Concepts = Concepts.OrderBy(concept => UnityEngine.Random.value).ToList();

            var negateAudio = string.IsNullOrEmpty(randomTagCombination.NegateAudio) ? null : _audioClips.FindByName(randomTagCombination.NegateAudio);

            return new SoupFestExercise(firstCollection, seconCollection, negateAudio);
        }

        private SoupFestConcept GetSoupFestConcept(Concept concept)
        {
            if (string.IsNullOrEmpty(concept.Image))
            {
                var audio = _audioClips.FindByName(concept.Audio);
                return new SoupFestConcept(concept.Value, audio);
            }
            else
            {                
                // Images are matched without folder or extension, so "pics/cat.png" is looked up
                // as "cat". Image concepts get no audio.
                var imageName = Path.GetFileNameWithoutExtension(concept.Image);
                return new SoupFestConcept(_images.FindByName(imageName));
            }
        }
    }
}
