/*
 * Payload-free message; the character controller then checks whether every answerer is valid.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class NarratorGaveGoodFeedbackMessage : IMessage
	{
	}
}
