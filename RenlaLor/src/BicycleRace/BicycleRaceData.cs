/*
 * Maps this game's XML for XmlSerializer: a root list of exercises, each with a theme range,
 * subject text and answers that pair a value with an image.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.BicycleRace
{
    [XmlRoot(ElementName = "BicycleRaceData")]
    public sealed class BicycleRaceData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        public string SubjectText;
        public List<Answer> Answers;
    }

    public sealed class Answer
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Image;
    }
}
