/*
 * Payload-free message; each one received moves the campfire up one growth step.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class BoardHitsFireMessage : IMessage
	{
	}
}
