/*
 * Carries a yes or no answer from QuestionPanel; true means the yes button was clicked.
 */
using PrideTra.Messages;

namespace PrideTra.Games
{
    public sealed class QuestionPanelAnswerMessage : IMessage
    {
        public bool IsPositiveAnswer { get; private set; } = false;
        
        public QuestionPanelAnswerMessage(bool isPositiveAnswer)
        {
            IsPositiveAnswer = isPositiveAnswer;
        }
    }
}
