namespace PrideTra
{
    /// <summary>
    /// The subjects of the village booklets; each name is also its localisation key.
    /// </summary>
    public enum SubjectName
    {
        None,
        StartToRead,
        CreativeWriting,
        Linguistics,
        Vocabulary,
        ReadingComprehension,
        Spelling
    }
}
