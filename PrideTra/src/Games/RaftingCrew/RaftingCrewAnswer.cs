/*
 * Holds one answer that is either text or an image, plus an audio clip. Which constructor is used
 * decides whether HasImage reports true.
 */
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class RaftingCrewAnswer
    {
        public string Text { get; private set; }
        public Texture2D Image { get; private set; }

        public AudioClip Audio { get; private set; }
        
        /// <summary>
        /// True only when a non-null texture was given. An image answer built with a null texture
        /// reads as text.
        /// </summary>
        public bool HasImage
        {
            get
            {
                return Image != null;
            }
        }

        public RaftingCrewAnswer(string text, AudioClip audio)
        {
            Text = text;
            Audio = audio;
        }

        public RaftingCrewAnswer(Texture2D image, AudioClip audio)
        {
            Image = image;
            Audio = audio;
        }
    }
}
