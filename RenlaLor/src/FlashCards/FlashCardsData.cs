/*
 * Maps this game's XML for XmlSerializer: letters and words, each listing the themes it belongs
 * to.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.FlashCards
{
    [XmlRoot(ElementName = "FlashCardsGameData")]
    [Serializable()]
    public sealed class FlashCardsGameData
    {
        public List<Letter> Letters;
        public List<Word> Words;
    }

    [Serializable()]
    public sealed class Letter
    {
        [XmlAttribute()]
        public string Value;
        public List<Theme> Themes;
    }

    [Serializable()]
    public sealed class Word
    {
        [XmlAttribute()]
        public string Value;
        public List<Theme> Themes;
    }

    [Serializable()]
    public sealed class Theme
    {
        /// <summary>
        /// Held as a string, unlike the int theme fields in the other games' data classes.
        /// </summary>
        [XmlAttribute()]
        public string Value;
    }
}
