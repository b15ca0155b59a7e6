/*
 * Data-free message sent after a Projectile shrinks away; its particle handler restarts the
 * particles.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class ProjectileResetMessage : IMessage
	{
	}
}
