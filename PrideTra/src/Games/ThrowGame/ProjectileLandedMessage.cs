/*
 * Data-free message from a Projectile's landing event; its setup makes the mole jump or ends the
 * feedback.
 */
using PrideTra.Messages;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ProjectileLandedMessage : IMessage
	{
	}
}
