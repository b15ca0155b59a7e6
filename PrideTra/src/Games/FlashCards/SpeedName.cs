namespace PrideTra.Games.FlashCards
{
	/// <summary>
	/// The card speed the child picks: SLOW shows each card 4 s (snail), FAST 2 s (hare).
	/// </summary>
	public enum SpeedName
	{
		SLOW,
		FAST
	}
}
