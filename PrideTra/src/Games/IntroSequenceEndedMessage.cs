/*
 * Empty message that DirectorSequence broadcasts when an Intro sequence finishes.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class IntroSequenceEndedMessage : IMessage { }
}
