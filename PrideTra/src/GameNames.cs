namespace PrideTra
{
    /// <summary>
    /// The games; each name is also the localisation key of the game's title, and
    /// "&lt;name&gt;_instructions" the key of its instructions.
    /// </summary>
    public enum GameNames
    {
        AirBalloon,
        BicycleRace,
        Campfire,
        Cataoke,
        ChickenCoop,
        KittenRescue,
        MoleTunnel,
        Platformer,
        RaftingCrew,
        SoupFest,
        Theater,
        ThrowGame,
        FlashCardsLetters,
        FlashCardsWords
    }
}
