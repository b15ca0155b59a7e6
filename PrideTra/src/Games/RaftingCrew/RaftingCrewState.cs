namespace PrideTra.Games.RaftingCrew
{
    /// <summary>
    /// The phase of the game: a shore question is running (PickingMouse), a mouse was chosen and
    /// the child tells the story (ReadingStory), or the island ending plays (EndSequence).
    /// </summary>
    public enum RaftingCrewState
    {
        None,
        PickingMouse,
        ReadingStory,
        EndSequence
    }
}
