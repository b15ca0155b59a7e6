/*
 * Data for this game: support images, each a word, its letters, a theme range and an image, with
 * no XmlRoot or XmlAttribute, so XmlSerializer would map every field as an element.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.ThrowGame
{
    [Serializable]
    public sealed class ThrowGameData
    {
        public List<SupportImage> SupportImages;
    }

    [Serializable]
    public sealed class SupportImage
    {
        public string Word;
        public List<Letter> Letters;

        public int StartTheme;
        public int EndTheme;

        public string Image;
    }

    [Serializable]
    public sealed class Letter
    {
        public string Value;
    }
}
