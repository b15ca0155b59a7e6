/*
 * Unfolds and folds a flag that carries the continue button, in response to messages. Landing on
 * the raft shows the flag, and picking the mouse up or clicking continue hides it. Both directions
 * tween the X scale between 0.1 and 1 over 0.25 seconds. The button is active only while the flag
 * is fully open.
 */
using DG.Tweening;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class ContinueFlag : MonoBehaviour
    {
        [SerializeField]
        private ContinueButton _button;

        private const float _minXSize = 0.1f;
        private const float _maxXSize = 1f;

        private const float _scaleAnimDuration = 0.25f;

        private void Awake()
        {
            // Listeners are added here and removed in OnDestroy, not tied to the enabled state.
            // Messages therefore still reach the flag after Start turns it off, and Show can turn
            // it back on.
            MessageSystem.AddListener<MouseLandedOnRaftMessage>(OnMouseLandedOnRaft);
            MessageSystem.AddListener<ContinueClickedMessage>(OnContinueClicked);
            MessageSystem.AddListener<MousePickedUpMessage>(OnMousePickedUp);
        }

        private void Start()
        {
            Vector3 localScale = Vector3.one;
            localScale.x = _minXSize;
            transform.localScale = localScale;

            _button.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<MouseLandedOnRaftMessage>(OnMouseLandedOnRaft);
            MessageSystem.RemoveListener<ContinueClickedMessage>(OnContinueClicked);
            MessageSystem.RemoveListener<MousePickedUpMessage>(OnMousePickedUp);
        }

        private void OnMouseLandedOnRaft(MouseLandedOnRaftMessage message, object sender)
        {
            Show();
        }

        private void OnMousePickedUp(MousePickedUpMessage message, object sender)
        {
            Hide();
        }

        private void OnContinueClicked(ContinueClickedMessage message, object sender)
        {
            Hide();
        }

        private void Show()
        {
            // A killed tween does not run its OnComplete, so a hide still in progress cannot turn
            // the object off after this show has turned it back on.
            this.transform.DOKill();

            gameObject.SetActive(true);
            Vector3 localScale = Vector3.one;
            localScale.x = _minXSize;
            transform.localScale = localScale;

            transform.DOScaleX(_maxXSize, _scaleAnimDuration).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _button.gameObject.SetActive(true);
            });
        }

        private void Hide()
        {
            // The button goes first so it cannot be pressed while the flag shrinks. The flag snaps
            // to full width before shrinking, even if it was still unfolding.
            _button.gameObject.SetActive(false);

            this.transform.DOKill();

            Vector3 localScale = Vector3.one;
            localScale.x = _maxXSize;
            transform.localScale = localScale;

            transform.DOScaleX(_minXSize, _scaleAnimDuration).SetEase(Ease.InBack).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
