/*
 * Maps this game's XML for XmlSerializer: exercises with question, subject and audio attributes,
 * one right answer and a list of wrong answers.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.MoleTunnel
{
    [XmlRoot(ElementName = "MoleTunnelData")]
    public sealed class MoleTunnelData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;
        [XmlAttribute()]
        public string Question;
        [XmlAttribute()]
        public string SubjectText;
        [XmlAttribute()]
        public string SubjectImage;
        [XmlAttribute()]
        public string QuestionAudio;
        [XmlAttribute()]
        public string SubjectAudio;
        /// <summary>
        /// A single Answer element, unlike WrongAnswers, which is a list; both use the same Value
        /// and Image attributes.
        /// </summary>
        public Answer RightAnswer;

        public List<Answer> WrongAnswers;
    }

    public sealed class Answer
    {
        [XmlAttribute()]
        public string Value;
        [XmlAttribute()]
        public string Image;
    }
}
