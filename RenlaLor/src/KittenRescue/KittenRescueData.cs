/*
 * Maps this game's XML for XmlSerializer: exercises with a theme range, a question, a correct
 * category and a wrong category, each as text plus audio.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.KittenRescue
{
    [XmlRoot(ElementName = "KittenRescueData")]
    public sealed class KittenRescueData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int StartTheme;
        [XmlAttribute()]
        public int EndTheme;

        public ExerciseItem Question;
        public ExerciseItem CorrectCategory;
        public ExerciseItem WrongCategory;
    }

    public sealed class ExerciseItem
    {
        /// <summary>
        /// The attributes are named text and audio in lowercase, as the fields are.
        /// </summary>
        [XmlAttribute()]
        public string text;
        [XmlAttribute()]
        public string audio;
    }
}
