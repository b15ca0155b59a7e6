namespace PrideTra.Messages
{
	/// <summary>
	/// SelectedTheme is a plain int index.
	/// </summary>
	public sealed class ThemeSelectedMessage : IMessage
	{
		public int SelectedTheme
		{
			get;
			private set;
		}

		public ThemeSelectedMessage(int selectedTheme)
		{
			SelectedTheme = selectedTheme;
		}
	}
}
