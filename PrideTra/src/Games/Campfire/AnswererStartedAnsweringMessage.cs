/*
 * Marker message with no fields; listeners react to its type alone.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class AnswererStartedAnsweringMessage : IMessage
	{
	}
}
