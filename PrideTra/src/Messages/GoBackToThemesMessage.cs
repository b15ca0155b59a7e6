/*
 * Payload-free message; subscribers react only to its type being broadcast.
 */
namespace PrideTra.Messages
{
	public sealed class GoBackToThemesMessage : IMessage
	{
		public GoBackToThemesMessage()
		{
		}
	}
}
