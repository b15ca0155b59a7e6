/*
 * Payload-free message; UIController answers it by switching the UI to its Transition state.
 */
namespace PrideTra.Messages
{
	public sealed class BackButtonClickedMessage : IMessage
	{
		public BackButtonClickedMessage()
		{
		}
	}
}
