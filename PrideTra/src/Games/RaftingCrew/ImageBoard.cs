/*
 * Shows a texture in a RawImage found among its children, and turns itself off in Awake. Hide
 * turns the board off and drops the texture reference, so Show must pass the image every time.
 */
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class ImageBoard : MonoBehaviour
    {
        private RawImage _image;

        private void Awake()
        {
            _image = this.SafeGetChildComponent<RawImage>();
            gameObject.SetActive(false);
        }


        public void Show(Texture2D image)
        {
            gameObject.SetActive(true);
            _image.texture = image;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _image.texture = null;
        }
    }
}
