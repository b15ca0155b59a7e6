/*
 * Pairs a loaded texture with the word and letters from its support image entry. The provider
 * builds questions from these.
 */
using System.Collections.Generic;
using UnityEngine;
using RenlaLor.ThrowGame;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ThrowGameSupportImage
    {
        #region Public Methods
        public ThrowGameSupportImage(List<Letter> letters, string word, Texture2D texture)
        {
            // The list reference is stored as given, so later changes to that list show through
            // Letters.
            Letters = letters;
            Word = word;
            Texture = texture;
        }
        #endregion

        #region Protected Methods
        #endregion

        #region Private Methods
        #endregion

        #region Properties
        public List<Letter> Letters { get; private set; }
        public string Word { get; private set; }
        public Texture2D Texture { get; private set; }
        #endregion

        #region Fields
        #endregion
    }
}
