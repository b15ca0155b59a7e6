namespace PrideTra.Messages
{
	/// <summary>
	/// Muted holds the new music mute flag.
	/// </summary>
	public class MusicMuteChangedMessage : IMessage
	{
		public bool Muted
		{
			get;
			private set;
		}

		public MusicMuteChangedMessage(bool muted)
		{
			Muted = muted;
		}
	}
}
