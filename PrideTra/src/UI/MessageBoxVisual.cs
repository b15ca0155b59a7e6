using PrideTra.Messages;
using TMPro;
using UnityEngine;

namespace PrideTra.UI {
    /// <summary>
    /// Visual representation of game message boxes
    /// </summary>
    public class MessageBoxVisual : MonoBehaviour {
        [SerializeField] private TMP_Text textfield;
        [SerializeField] private TMP_Text[] buttonTexts;
        [SerializeField] private GameObject background;

        public TMP_Text Textfield => textfield;

        public GameObject Background => background;

        public void SetText(string text) {
            textfield.text = text;
        }

        public void SetButtonText(int btn, string text)
        {
            // btn must be within the buttonTexts array set on the prefab.
            buttonTexts[btn].text = text;
        }

        /// <summary>
        /// A box button was pressed
        /// </summary>
        /// <param name="nb">Button number which was pressed</param>
        public void BoxButtonPressed(int nb) {
            // Sent to others so the MessageBoxRequest listening on this sender handles it; the
            // object is destroyed here as well.
            MessageSystem.BroadCastToOthers(new BoxButtonPressedMessage(nb), this);
            Destroy(gameObject);
        }
    }
}
