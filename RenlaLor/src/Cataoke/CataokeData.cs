/*
 * Maps this game's XML for XmlSerializer: exercises with a theme range, text, a question, audio
 * and answers flagged as correct or not.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.Cataoke
{
    [XmlRoot(ElementName = "CataokeData")]
    public sealed class CataokeData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        /// <summary>
        /// RawString keeps any child markup inside this element as literal text instead of mapping
        /// it.
        /// </summary>
        public RawString Text;
        public string Question;
        public string Audio;

        public List<Answer> Answers;
    }

    public sealed class Answer
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public bool IsCorrect;
    }
}
