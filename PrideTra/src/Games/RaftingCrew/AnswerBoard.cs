/*
 * Shows one answer on a board that has a text child and an image child, both found once in Awake.
 * Show turns the board on, clears both children and then fills the one that fits the answer. Hide
 * clears both children before turning the board off.
 */
using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class AnswerBoard : MonoBehaviour
    {
        private TextBoard _text;
        private ImageBoard _image;

        private void Awake()
        {
            _text = this.SafeGetChildComponent<TextBoard>();
            _image = this.SafeGetChildComponent<ImageBoard>();
        }

        public void Show(RaftingCrewAnswer answer)
        {
            gameObject.SetActive(true);

            _text.Hide();
            _image.Hide();
            
            // The image takes priority, so an answer that has an image never shows its text.
            if (answer.HasImage)
            {
                _image.Show(answer.Image);
            }
            else
            {
                _text.Show(answer.Text);
            }
        }

        internal void Hide()
        {
            _text.Hide();
            _image.Hide();

            gameObject.SetActive(false);
        }
    }
}
