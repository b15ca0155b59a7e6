/*
 * Data for this game: word groups, each a question with wrong words, a theme range and audio, with
 * no XML attributes set.
 */
using System.Collections.Generic;

namespace RenlaLor.Platformer
{
    public sealed class PlatformerData
    {
        public List<WordGroup> WordGroups;
    }

    public sealed class Word
    {
        public string Value;
    }

    public sealed class WordGroup
    {
        public string Question;
        public List<Word> WrongWords;
        public int StartTheme;
        public int EndTheme;
        public string Audio;
    }
}
