using System;
using PrideTra.Loca;
using PrideTra.Messages;

namespace PrideTra.UI {
    /// <summary>
    /// Alert box with a question and two answers (example: answer '_ okButtonText'/'_ cancelButtonText' to question '_ text')
    /// </summary>
    public class QuestionBox : MessageBoxRequest {
        /// <summary>
        /// Index 0 is the affirmative answer and index 1 the cancel answer, in both arrays.
        /// </summary>
        private Action[] actions = new Action[2];
        private string[] buttonTexts = new string[2];
        private string text;

        protected override string PathToPrefab => "Message_Generic_Two";

        /// <summary>
        /// Create a new question message box
        /// </summary>
        /// <param name="text">Question to ask</param>
        /// <param name="okButtonText">Text for the affirmative button</param>
        /// <param name="okPressedCallback">Callback to invoke when the affirmative button was pressed</param>
        /// <param name="cancelButtonText">Text for the no button</param>
        /// <param name="cancelPressedCallback">Callback to invoke when the no button was pressed</param>
        public QuestionBox(string text, string okButtonText, Action okPressedCallback, string cancelButtonText, Action cancelPressedCallback) : base() {
            actions[0] = okPressedCallback;
            actions[1] = cancelPressedCallback;

            this.text = text;
            buttonTexts[0] = okButtonText;
            buttonTexts[1] = cancelButtonText;
        }

        protected override void InstanceCreated() {
            Instance.SetText(text);
            Instance.SetButtonText(0, buttonTexts[0]);
            Instance.SetButtonText(1, buttonTexts[1]);

            // A deep link closes the question without running either callback.
            MessageSystem.AddListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }
        
        private void OnDeepLinkOpened(RuntimeDeepLinkSceneOpenedMessage message, object sender) {
            Destroy();
        }
        
        protected override void OnDestroy() {
            MessageSystem.RemoveListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }
        
        protected override void InputWasGiven(int buttonNumber) {
            // A null callback makes that button only close the box.
            if (actions[buttonNumber] != null) {
                actions[buttonNumber].Invoke();
            }

        }
    }
}
