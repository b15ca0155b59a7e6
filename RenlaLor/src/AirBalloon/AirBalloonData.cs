/*
 * Shapes the XML that XmlSerializer maps for this game: word groups, each a list of words tied to
 * a theme range.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.AirBalloon
{
    [XmlRoot(ElementName = "AirBalloonData")]
    [Serializable()]
    public sealed class AirBalloonData
    {
        public List<WordGroup> WordGroups;
    }

    [Serializable()]
    public sealed class Word
    {
        [XmlAttribute()]
        public bool IsBasic;
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Audio;
    }

    [Serializable()]
    public sealed class WordGroup
    {
        public List<Word> Words;
        /// <summary>
        /// StartTheme and EndTheme carry no XmlAttribute, so XmlSerializer maps them as child
        /// elements, unlike the attribute fields of Word.
        /// </summary>
        public int StartTheme;
        public int EndTheme;
    }
}
