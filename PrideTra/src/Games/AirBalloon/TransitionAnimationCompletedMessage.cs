/*
 * Empty signal from a Character that its transition animation ended, which advances the manager.
 */
using PrideTra.Messages;

namespace PrideTra.Games.AirBalloon
{
    public sealed class TransitionAnimationCompletedMessage : IMessage { }
}
