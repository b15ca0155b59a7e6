namespace PrideTra.Messages
{
	/// <summary>
	/// Message carrying no data.
	/// </summary>
	public sealed class PagePairContentOpenedMessage : IMessage
	{
		public PagePairContentOpenedMessage()
		{
		}
	}
}
