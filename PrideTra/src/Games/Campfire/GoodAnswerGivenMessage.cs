/*
 * Payload-free message; listeners act on its arrival alone.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class GoodAnswerGivenMessage : IMessage
	{
	}
}
