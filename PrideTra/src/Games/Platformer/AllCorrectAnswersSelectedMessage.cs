/*
 * Empty IMessage marker with no fields, so listeners react to its type alone.
 */
using PrideTra.Messages;

namespace PrideTra.Games.Platformer
{
    public sealed class AllCorrectAnswersSelectedMessage : IMessage
    {
    }
}
