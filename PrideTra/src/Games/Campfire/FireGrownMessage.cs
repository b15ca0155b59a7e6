/*
 * Campfire sends this after growing; CampfireController counts one exercise per message.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
	public class FireGrownMessage : IMessage
	{
	}
}
