namespace PrideTra.Messages
{
	/// <summary>
	/// Muted holds the new sound mute flag.
	/// </summary>
	public class SoundMuteChangedMessage : IMessage
	{
		public bool Muted
		{
			get;
			private set;
		}

		public SoundMuteChangedMessage(bool muted)
		{
			Muted = muted;
		}
	}
}
