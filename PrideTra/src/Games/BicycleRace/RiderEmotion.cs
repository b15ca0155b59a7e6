namespace PrideTra.Games.BicycleRace
{
    /// <summary>
    /// A rider's mood; Rider.SetEmotion writes it as the animator int "emotionalstate", and Losing
    /// also turns on the sweat.
    /// </summary>
    public enum RiderEmotion
    {
        Losing,
        Winning,
        Neutral,
        Cheering,
        ExertionWin,
        ExertionLose,
        ExertionNeutral
    }
}
