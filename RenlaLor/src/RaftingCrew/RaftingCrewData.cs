/*
 * Maps this game's XML for XmlSerializer: exercises tied to a single theme, each with answers that
 * give a value, an image and audio as attributes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.RaftingCrew
{
    [XmlRoot(ElementName = "RaftingCrewData")]
    public sealed class RaftingCrewData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int Theme;

        public List<Answer> Answers;
    }

    public sealed class Answer
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Image;
        [XmlAttribute()]
        public string Audio;
    }
}
