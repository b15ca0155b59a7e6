/*
 * Empty message Platform broadcasts when a tap selects a wrong answer.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class WrongAnswerSelectedMessage : IMessage
    {
    }
}
