namespace PrideTra.Messages
{
	/// <summary>
	/// Theme is a plain int value.
	/// </summary>
	public sealed class ThemeChangedMessage : IMessage
	{
		public int Theme
		{
			get;
			private set;
		}

		public ThemeChangedMessage(int theme)
		{
			Theme = theme;
		}
	}
}
