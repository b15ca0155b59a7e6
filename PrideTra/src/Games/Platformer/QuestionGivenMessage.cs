/*
 * Empty message QuestionGiver broadcasts once the question balloon is shown.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class QuestionGivenMessage : IMessage
    {
    }
}
