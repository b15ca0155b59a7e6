/*
 * Shows one answer as either text or an image and reports clicks and its opening. A click while
 * input is allowed plays the interaction sound and broadcasts PresentClickedMessage with this gift
 * as sender. GirlFriend later calls Open, whose spin ends in the "open" animation, and that
 * animation's event broadcasts GiftHasOpenedMessage.
 */
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra.Games.MoleTunnel
{
    [RequireComponent(typeof(Animator))]
    public sealed class Gift : MonoBehaviour, IPointerClickHandler
    {
        public bool IsCorrect { get { return _answerData.IsCorrect; } }

        [SerializeField]
        GameObject _textBackground;

        TextMeshProUGUI _textfield;
        RawImage _image;
        Animator _animator;
        MoleTunnelAnswer _answerData;

        void Awake()
        {
            _textfield = this.SafeGetChildComponent<TextMeshProUGUI>(false);
            _image = this.SafeGetChildComponent<RawImage>(false);
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Needs Awake to have found the child text and image first; the text and its background
        /// show only when the answer has no image, and the image only when it has one.
        /// </summary>
        public void SetData(MoleTunnelAnswer answer)
        {
            _answerData = answer;

            _textfield.gameObject.SetActive(!answer.HasImage);
            _textBackground.SetActive(!answer.HasImage);
            _image.gameObject.SetActive(answer.HasImage);

            _textfield.text = answer.Text;
            _image.texture = answer.Image;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (StateObserver.UserInputPossible)
            {
                AudioSourcePool.PlayUserInteraction();
                MessageSystem.BroadCastToOthers<PresentClickedMessage>(new PresentClickedMessage(), this);
            }
        }

        public void Open()
        {
            float dt = 0.5f;
            // Both rotations start from the same angles: the first turns 180 degrees in 0.5 s and
            // hides the content at the half turn, and the second waits 0.5 s and ends at 360,
            // finishing the spin before the open trigger.
            transform.DORotate(transform.rotation.eulerAngles + Vector3.up * 180, dt).SetEase(Ease.InSine).OnComplete(() => HideContent());
            transform.DORotate(transform.rotation.eulerAngles + Vector3.up * 360, dt).SetDelay(dt).SetEase(Ease.OutSine).OnComplete(() =>
            {
                _animator.SetTrigger("open");
            });
        }

        private void HideContent()
        {
            _textfield.gameObject.SetActive(false);
            _image.gameObject.SetActive(false);
        }
        
        public void OnGiftHasOpenedAnimEvent()
        {
            MessageSystem.BroadCastToOthers<GiftHasOpenedMessage>(new GiftHasOpenedMessage(), this);
        }
    }
}
