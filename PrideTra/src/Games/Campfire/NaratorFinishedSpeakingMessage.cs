/*
 * Empty message class; its type is the only information it carries.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class NaratorFinishedSpeakingMessage : IMessage
	{
	}
}
