/*
 * Maps this game's XML for XmlSerializer: a root named ChickenCoopGameData with introduced
 * letters, each tied to a single theme, and words, each with a theme range and audio.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.ChickenCoop
{
    [XmlRoot(ElementName = "ChickenCoopGameData")]
    public sealed class ChickenCoopGameData
    {
        public List<IntroducedLetter> IntroducedLetters;
        public List<Word> Words;
    }

    public sealed class IntroducedLetter
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public int Theme;
    }

    public sealed class Word
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        [XmlAttribute()]
        public string Audio;
    }
}
