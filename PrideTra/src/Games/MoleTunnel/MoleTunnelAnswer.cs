/*
 * Holds one answer option, either text or an image, and whether it is the correct one; HasImage is
 * true only when the object was built with a non-null Texture2D, since the text constructor leaves
 * Image null.
 */
using RenlaLor.MoleTunnel;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class MoleTunnelAnswer
    {
        public string Text { get; private set; }
        public Texture2D Image { get; private set; }
        public bool IsCorrect { get; private set; }
        public bool HasImage { get { return Image != null; } }

        private Answer rightAnswer;

        public MoleTunnelAnswer(string text, bool isCorrect)
        {
            this.Text = text;
            IsCorrect = isCorrect;
        }
        public MoleTunnelAnswer(Texture2D image, bool isCorrect)
        {
            this.Image = image;
            IsCorrect = isCorrect;
        }
    }
}
