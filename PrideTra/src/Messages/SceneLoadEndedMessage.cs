namespace PrideTra.Messages
{
	/// <summary>
	/// Message carrying no data.
	/// </summary>
	public sealed class SceneLoadEndedMessage : IMessage
	{
		public SceneLoadEndedMessage()
		{
		}
	}
}
