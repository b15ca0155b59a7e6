namespace PrideTra.Messages
{
	/// <summary>
	/// Marks a class as a message for MessageSystem.
	/// </summary>
	public interface IMessage {}
}
