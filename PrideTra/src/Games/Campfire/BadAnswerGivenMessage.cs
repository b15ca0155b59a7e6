/*
 * Message type with no data; receiving it is the whole signal.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class BadAnswerGivenMessage : IMessage
	{
	}
}
