/*
 * Message without fields; listeners respond to its type.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class NarratorGaveBadFeedbackMessage : IMessage
	{
	}
}
