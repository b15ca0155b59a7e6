/*
 * Maps this game's XML for XmlSerializer: exercises that each carry a word, a theme range and
 * audio as attributes, plus two separate answer lists, correct and wrong, of images.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.Campfire
{
    [XmlRoot(ElementName = "CampfireData")]
    public sealed class CampfireData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public string Word;
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        [XmlAttribute()]
        public string Audio;

        public List<Answer> CorrectAnswers;
        public List<Answer> WrongAnswers;
    }

    public sealed class Answer
    {
        [XmlAttribute()]
        public string Image;
    }
}
