/*
 * Message Platform.JumpedOn broadcasts when the bear lands on a platform holding a wrong answer;
 * it carries that platform.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class BearStandsOnBadPlatformMessage : IMessage
    {
        public Platform BadPlatform { get; private set; }
        public BearStandsOnBadPlatformMessage(Platform badPlatform)
        {
            BadPlatform = badPlatform;
        }
    }
}
