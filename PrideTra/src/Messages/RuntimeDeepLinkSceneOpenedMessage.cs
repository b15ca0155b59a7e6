/*
 * Message with no payload; listeners react to its type alone.
 */
namespace PrideTra.Messages
{
	public sealed class RuntimeDeepLinkSceneOpenedMessage : IMessage {}
}
