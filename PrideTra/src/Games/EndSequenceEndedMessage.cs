/*
 * Empty message that DirectorSequence broadcasts when a sequence of type EndSequence finishes.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class EndSequenceEndedMessage : IMessage { }
}
