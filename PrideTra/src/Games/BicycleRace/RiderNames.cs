namespace PrideTra.Games.BicycleRace
{
    /// <summary>
    /// The animal riding; set per rider in the inspector, it picks that animal's crash visual.
    /// </summary>
    public enum RiderNames
    {
        Bear,
        Mole,
        Fox,
        Bunny,
        Chicken
    }
}
