/*
 * Groups the concepts of one tag with the tag's text and optional audio. It also holds a flag
 * saying whether the tag is its own or borrowed from the first collection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class SoupFestConceptCollection
    {
        /// <summary>
        /// The list reference is fixed, but the provider fills its contents after construction.
        /// </summary>
        public readonly List<SoupFestConcept> Concepts = new List<SoupFestConcept>();

        public string Tag { get; private set; }
        public AudioClip Audio { get; private set; }
        public bool HasAudio { get { return Audio != null; } }

        public bool HasOwnTag { get; private set; }

        public SoupFestConceptCollection (string tag, AudioClip clip, bool hasOwnTag)
        {
            Tag = tag;
            Audio = clip;
            HasOwnTag = hasOwnTag;
        }
    }
}
