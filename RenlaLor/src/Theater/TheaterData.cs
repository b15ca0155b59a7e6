/*
 * Maps this game's XML for XmlSerializer: exercises with one theme and a background, each holding
 * characters that have a name, a portrait and a list of named poses.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RenlaLor.Theater
{
    [XmlRoot(ElementName = "TheaterData")]
    public sealed class TheaterData
    {
        public List<Exercise> Exercises;
    }

    public sealed class Exercise
    {
        [XmlAttribute()]
        public int Theme;
        [XmlAttribute()]
        public string Background;
        public List<Character> Characters;
    }

    public sealed class Character
    {
        public List<Pose> Poses;

        [XmlAttribute()]
        public string Portrait;
        [XmlAttribute()]
        public string Name;
    }

    public sealed class Pose
    {
        [XmlAttribute()]
        public string Name;
    }
}
