using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Loca;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.UI {
    /// <summary>
    /// Abstract base message box request
    /// </summary>
    public abstract class MessageBoxRequest {
        /// <summary>
        /// Relative location of the visual prefab of the message box request
        /// </summary>
        protected abstract string PathToPrefab { get; } //e.g. "Message_Generic_One"

        /// <summary>
        /// Visual instance of the message box request
        /// </summary>
        protected MessageBoxVisual Instance { get; private set; }

        /// <summary>
        /// Is the message box request done?
        /// </summary>
        public bool IsDone { get; private set; } = false;

        /// <summary>
        /// Instantiate the visual of the message box
        /// </summary>
        public void Instantiate() { //sets beginning values, other values set in "InstanceCreated".
            // PathToPrefab must name a MessageBoxVisual prefab under a Resources folder.
            var prefab = Resources.Load<MessageBoxVisual>(PathToPrefab);
            Instance = GameObject.Instantiate(prefab);

            var rectTransform = Instance.GetComponent<RectTransform>();

            MonoSingleton<UIController>.Instance.AddUIElement(rectTransform);

            // Listens only to messages sent by this instance, so buttons on other boxes are
            // ignored.
            MessageSystem.AddListener<BoxButtonPressedMessage>(OnBoxButtonPressed, Instance);

            // Subclasses set texts and listeners here, before the rect is stretched below.
            InstanceCreated();

            rectTransform.anchoredPosition = new Vector3(0.5f, 0.5f, 0);
            // Zero offsets stretch the box to fill its parent's anchors.
            rectTransform.offsetMin = rectTransform.offsetMax = new Vector2(0, 0);

        }

        private void OnBoxButtonPressed(BoxButtonPressedMessage message, object sender) {
            AudioSourcePool.PlayUserInteraction();

            MessageSystem.BroadCastToAll(new ButtonPressedMessage(), Instance);

            // Removed before the callback so one box reacts to only one press.
            MessageSystem.RemoveListener<BoxButtonPressedMessage>(OnBoxButtonPressed, Instance);
            InputWasGiven(message.ButtonNumber);
            Destroy();
        }

        /// <summary>
        /// Instance of the message box was created. Set its values here.
        /// Use this instead of the to skip the <see cref="Instantiate"/> code.
        /// </summary>
        protected abstract void InstanceCreated();

        /// <summary>
        /// User button input was received by the message box request
        /// </summary>
        /// <param name="buttonNumber">Which button was pressed</param>
        protected abstract void InputWasGiven(int buttonNumber);

        /// <summary>
        /// Destroy the message box visual. This will clean and notify associated listeners.
        /// </summary>
        protected void Destroy() {
            // Setting IsDone lets MessageBoxQueue move on to the next box. A box closed without a
            // press stops listening here too.
            MessageSystem.RemoveListener<BoxButtonPressedMessage>(OnBoxButtonPressed, Instance);
            GameObject.Destroy(Instance.gameObject);
            IsDone = true;
            OnDestroy();
        }

        /// <summary>
        /// End of destruction of the message box. Use to clear listeners.
        /// </summary>
        protected virtual void OnDestroy() { }
    }
}
