/*
 * Message carrying the chosen Booklet, set once by the constructor and read-only outside.
 */
namespace PrideTra.Messages
{
	public sealed class BookletSelectedMessage : IMessage
	{
		public Booklet SelectedBooklet
		{
			get;
			private set;
		}

		public BookletSelectedMessage(Booklet booklet)
		{
			SelectedBooklet = booklet;
		}
	}
}
