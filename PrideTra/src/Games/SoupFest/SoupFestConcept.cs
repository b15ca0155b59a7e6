/*
 * Holds one concept for the board, built either from text with audio or from an image with
 * optional audio. The text constructor leaves Image null, so HasImage tells the two kinds apart.
 */
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class SoupFestConcept
    {
        public string Text { get; private set; }
        public Texture2D Image { get; private set; }
        public AudioClip Audio { get; private set; }

        public bool HasImage { get { return Image != null; } }

        public bool HasAudio { get { return Audio != null; } }
        
        public SoupFestConcept(string text, AudioClip audio)
        {
            Text = text;
            Audio = audio;
        }

        public SoupFestConcept(Texture2D image, AudioClip audio = null)
        {
            Image = image;
            Audio = audio;
        }
    }
}
