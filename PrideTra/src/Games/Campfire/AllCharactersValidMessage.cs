/*
 * Payload-free message sent when good narrator feedback finds every answerer valid.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class AllCharactersValidMessage : IMessage
	{
	}
}
