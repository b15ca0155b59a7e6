namespace PrideTra
{
    /// <summary>
    /// The states of every state machine: the hub, the village and RaftingCrew's mice.
    /// </summary>
    public enum ElviTraStateName
    {
        None,
        ClosedBook,
        ThemeSelection,
        Village,
        VillageStart,
        VillageSubject,
        AboveRaft,
        AboveWater,
        FallingInWater,
        FallingOnRaft,
        GoingToChest,
        GoingToIsland,
        GoingToShore,
        LeavingShore,
        OnRaft,
        OnShore,
        Party,
        ReturningToShore,
        WaitingForIsland
    }
}
