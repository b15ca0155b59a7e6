/*
 * Message with no payload; receivers rely on its type alone.
 */
using PrideTra.Messages;

namespace PrideTra.Messages
{
    public sealed class SoundButtonPressedMessage : IMessage
    {
    }
}
