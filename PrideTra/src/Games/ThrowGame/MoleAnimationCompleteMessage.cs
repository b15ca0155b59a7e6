/*
 * Data-free message that Mole broadcasts from OnMoleCompleteAnimEvent.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class MoleAnimationCompleteMessage : IMessage
	{
	}
}
