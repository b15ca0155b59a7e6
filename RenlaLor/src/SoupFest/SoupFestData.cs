/*
 * Maps this game's XML for XmlSerializer: tag combinations with a theme range and negation audio,
 * each holding tags, and each tag holding concepts with a value, image and audio.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.SoupFest
{
    [XmlRoot(ElementName = "SoupFestData")]
    public sealed class SoupFestData
    {
        public List<TagCombination> TagCombinations;
    }

    public sealed class TagCombination
    {
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        [XmlAttribute()]
        public string NegateAudio;

        public List<Tag> Tags;
    }

    public sealed class Tag
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Audio;

        /// <summary>
        /// Concepts nest inside their tag, so the XML runs from TagCombination to Tag to Concept.
        /// </summary>
        public List<Concept> Concepts;
    }

    public sealed class Concept
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Image;
        [XmlAttribute()]
        public string Audio;
    }
}
