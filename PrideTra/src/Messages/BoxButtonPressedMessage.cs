/*
 * Message carrying an integer ButtonNumber, set once by the constructor.
 */
namespace PrideTra.Messages
{
	public class BoxButtonPressedMessage : IMessage
	{
		public int ButtonNumber
		{
			get;
			private set;
		}

		public BoxButtonPressedMessage(int nb)
		{
			ButtonNumber = nb;
		}
	}
}
