using PrideTra.Helpers;
using PrideTra.Loca;
using PrideTra.Messages;
using TMPro;
using UnityEngine;

namespace PrideTra.UI {
    /// <summary>
    /// User interface title for the current displayed subject
    /// </summary>
    public sealed class SubjectTitle : MonoBehaviour {
        private TextMeshProUGUI _text;

        /// <summary>
        /// Sets & translates the new subject to display
        /// </summary>
        /// <param name="subject">Next subject</param>
        public void SetSubject(SubjectName subject) {
            // The text child is looked up on first use only and then cached.
            if (_text == null)
            {
                _text = this.SafeGetChildComponent<TextMeshProUGUI>(true);
            }

            // The enum name is the localization key.
            _text.text = TextLocalization.Get(subject.ToString());
        }
    }
}
