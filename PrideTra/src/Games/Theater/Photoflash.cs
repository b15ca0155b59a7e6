/*
 * Flashes a white overlay image whenever a PhotographerFlashMessage arrives, fading its alpha up
 * to 0.75 and back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(Image))]
    public sealed class Photoflash : MonoBehaviour
    {
        [SerializeField]
        private float _flashSpeed = 0.2f;
        private Image _image;

        private void Awake()
        {
            _image = GetComponent<Image>();
            // Starts fully transparent white so the overlay is invisible until a flash.
            _image.color = new Color(1f, 1f, 1f, 0f);

            MessageSystem.AddListener<PhotographerFlashMessage>(OnFlash, null);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<PhotographerFlashMessage>(OnFlash, null);
        }

        private void OnFlash(PhotographerFlashMessage message, object sender)
        {
            // Half the flash time goes to each fade; the default 0.2 gives 0.1 seconds up and 0.1
            // down.
            var duration = _flashSpeed / 2;

            var fadeIn = _image.DOFade(0.75f, duration);
            var fadeOut = _image.DOFade(0, duration);

            var sequence = DOTween.Sequence()
                .Append(fadeIn)
                .Append(fadeOut);
        }
    }
}
