/*
 * Shows and hides a board with a text label found among its children. The board starts hidden, and
 * hiding it also clears the text.
 */
using UnityEngine;
using UnityEngine.UI;
using PrideTra.Helpers;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class TextBoard : MonoBehaviour
    {
        private Text _text;
        
        void Awake()
        {
            // Looked up before the object is deactivated, so Show can set the text later.
            _text = this.SafeGetChildComponent<Text>(true);
            gameObject.SetActive(false);
        }

        public void Show(string text)
        {
            gameObject.SetActive(true);
            _text.text = text;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _text.text = string.Empty;
        }
    }
}
