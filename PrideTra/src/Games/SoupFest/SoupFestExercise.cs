/*
 * Bundles what one round uses: the two concept collections and the negation audio clip, which is
 * null when the data names none.
 */
using PrideTra;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class SoupFestExercise
    { 
        public SoupFestConceptCollection FirstCollection { get; private set; }
        public SoupFestConceptCollection SecondCollection { get; private set; }
        public AudioClip NegateAudio { get; private set; }

        public SoupFestExercise(SoupFestConceptCollection firstCollection, SoupFestConceptCollection secondCollection, AudioClip negateAudio)
        {
            FirstCollection = firstCollection;
            SecondCollection = secondCollection;
            NegateAudio = negateAudio;
        }
    }
}
