/*
 * Shows a question in a UI Text. The yes and no button clicks become a QuestionPanelAnswerMessage,
 * carrying true or false, for other listeners.
 */
using PrideTra.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games
{
    public sealed class QuestionPanel : MonoBehaviour
    {
        [SerializeField]
        private Text _text = null;

        public void AskQuestion(string question)
        {
            _text.text = question;
        }

        public void OnYesClickedHandler()
        {
            MessageSystem.BroadCastToOthers(new QuestionPanelAnswerMessage(true), this);
        }

        public void OnNoClickedHandler()
        {
            MessageSystem.BroadCastToOthers(new QuestionPanelAnswerMessage(false), this);
        }
    }
}
