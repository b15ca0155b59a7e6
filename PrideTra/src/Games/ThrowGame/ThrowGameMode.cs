namespace PrideTra.Games.ThrowGame
{
    /// <summary>
    /// What the question board asks for: the whole word, or one of its letters. Nothing sets
    /// ThrowGameController.Mode, so the first value is the one played.
    /// </summary>
    public enum ThrowGameMode
    {
        Word,
        Letters
    }
}
