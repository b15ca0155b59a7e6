/*
 * Empty message type; receiving it is the whole signal, since it carries no data.
 */
using PrideTra.Messages;

namespace PrideTra.Games.AirBalloon
{
    public sealed class SignPostClickedMessage : IMessage { }
}
