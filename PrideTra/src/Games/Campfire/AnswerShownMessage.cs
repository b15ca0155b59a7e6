/*
 * Payload-free message the character controller awaits from each answerer, counting one per
 * sender.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class AnswerShownMessage : IMessage
	{
	}
}
