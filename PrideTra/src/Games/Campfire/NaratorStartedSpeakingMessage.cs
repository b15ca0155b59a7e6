/*
 * Payload-free marker; receiving it is the entire signal.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class NaratorStartedSpeakingMessage : IMessage
	{
	}
}
