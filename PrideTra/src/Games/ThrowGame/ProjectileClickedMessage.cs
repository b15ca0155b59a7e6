/*
 * Data-free message from a tapped Projectile; its AnswerSetup takes it as choosing that answer.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
	public sealed class ProjectileClickedMessage : IMessage
	{
	}
}
