/*
 * Payload-free message Platform broadcasts when a tap selects a platform holding a correct answer.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class CorrectAnswerSelectedMessage : IMessage
    {
    }
}
