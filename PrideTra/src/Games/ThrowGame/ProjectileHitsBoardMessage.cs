/*
 * Data-free message from a Projectile's board-impact event; its setup twists or wobbles the board.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ProjectileHitsBoardMessage : IMessage
	{
	}
}
