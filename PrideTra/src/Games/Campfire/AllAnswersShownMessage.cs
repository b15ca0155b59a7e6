/*
 * Payload-free message sent once every answerer has reported its answer shown.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class AllAnswersShownMessage : IMessage
	{
	}
}
