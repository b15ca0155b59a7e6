/*
 * Empty signal from a Character that its last exercise was completed.
 */
using PrideTra.Messages;

namespace PrideTra.Games.AirBalloon
{
    public sealed class TransitionStartedMessage : IMessage { }
}
