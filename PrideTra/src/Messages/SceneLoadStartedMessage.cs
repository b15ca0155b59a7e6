namespace PrideTra.Messages
{
	/// <summary>
	/// UIController switches to the Loading layout.
	/// </summary>
	public sealed class SceneLoadStartedMessage : IMessage
	{
		public SceneLoadStartedMessage()
		{
		}
	}
}
