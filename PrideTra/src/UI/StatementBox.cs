/*
 * Shows a one-button message box with a text and invokes an optional callback when the button is
 * pressed. After setting the texts, it forces the text mesh to build and measures its rendered
 * height. If the text is too tall, it swaps the normal background for a larger child background.
 * It also closes itself when a runtime deep-link scene opens, and removes that listener when
 * destroyed.
 */
using System;
using PrideTra.Loca;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.UI {
    /// <summary>
    /// A message box that presents information to the user
    /// </summary>
    public class StatementBox : MessageBoxRequest {
        private static readonly string largeBackgroundName = "Background_Large";
        private static readonly float maxSmallBoxHeight = 38;

        private string buttonText;
        private Action okPressedCallback;
        private string text;

        protected override string PathToPrefab => "Message_Generic_One";

        /// <summary>
        /// Create a new statement box
        /// </summary>
        /// <param name="text">Text to show</param>
        /// <param name="buttonText">Text of the accept button</param>
        /// <param name="okPressedCallback">Callback to invoke when the accept/affirmative button was pressed</param>
        public StatementBox(string text, string buttonText, Action okPressedCallback) : base() {
            this.okPressedCallback = okPressedCallback;
            this.text = text;
            this.buttonText = buttonText;
        }

        protected override void InstanceCreated() {

            Instance.SetText(text);

            Instance.SetButtonText(0, buttonText);

            // Builds the text mesh now, so the textInfo read below reflects the new text in this
            // same frame.
            Instance.Textfield.ForceMeshUpdate();

            var largeBackground = Instance.transform.Find(largeBackgroundName).gameObject;

            var mesh = Instance.Textfield.textInfo.meshInfo[0].mesh;

            var isLarge = false;

            if (mesh != null) {
                // Extents are half the bounds, so text taller than 76 units selects the large
                // background.
                isLarge = mesh.bounds.extents.y > maxSmallBoxHeight;
                Instance.Background.SetActive(!isLarge);
                largeBackground.SetActive(isLarge);
            } else {
                Debug.LogError("mesh == null");
            }



            MessageSystem.AddListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }

        private void OnDeepLinkOpened(RuntimeDeepLinkSceneOpenedMessage message, object sender) {
            Destroy();
        }

        protected override void OnDestroy() {
            MessageSystem.RemoveListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }

        protected override void InputWasGiven(int buttonNumber) {
            if (okPressedCallback != null) {
                okPressedCallback.Invoke();
            }

        }


    }
}
