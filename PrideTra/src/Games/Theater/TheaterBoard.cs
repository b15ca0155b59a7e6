using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Theater
{
    /// <summary>
    /// Base for boards that bounce up from below and sink away; clicks only count once a rise has
    /// finished.
    /// </summary>
    public abstract class TheaterBoard : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Transform _visual;

        /// <summary>
        /// Offsets from the starting local Y: hidden sits one unit below, selected 0.1 above,
        /// normal at the start.
        /// </summary>
        private static readonly float _hideDelta = -1f;
        private static readonly float _selectedDelta = 0.1f;
        private static readonly float _normalDelta = 0f;
        private static readonly float _moveUptime = 0.6f;
        private static readonly float _moveDowntime = 0.25f;

        private float _startY;
        protected bool _isClickable = false;
        private Sequence _showTweenSequence;

        protected abstract void OnClick();

        protected virtual void Awake()
        {
            // Rest height is read once here; every target is relative to it, so the visual must be
            // in place at Awake.
            _startY = _visual.localPosition.y;
        }

        public void Show(bool goDownFirst = false)
        {
            gameObject.SetActive(true);

            // Should you need a refresher on DOTween Except: http://dotween.demigiant.com/documentation.php
            _visual.DOKill(false); // Complete: false because we need to add to the end of this when going into hidden else it just snap backs

            _showTweenSequence?.Kill(false); // Complete: false because halfway up is fine

            _showTweenSequence = DOTween.Sequence();
            // Skips the drop when already at the hidden height, so a hidden board only rises.
            if (goDownFirst && _visual.localPosition.y != (_startY + _hideDelta))
            {
                _showTweenSequence.Append(_visual.DOLocalMoveY(_startY + _hideDelta, _moveDowntime)
                    .SetEase(Ease.InCubic));
            }
            _showTweenSequence.Append(_visual.DOLocalMoveY(_startY + _normalDelta, _moveUptime)
                    .SetEase(Ease.OutBounce)
                    .OnPlay(() => OnShowRiseStarted()));
            _showTweenSequence.OnComplete(() => _isClickable = true);

        }

        public void ShowSelected(bool goDownFirst = false)
        {
            gameObject.SetActive(true);

            // Should you need a refresher on DOTween Except: http://dotween.demigiant.com/documentation.php
            _visual.DOKill(false); // Complete: false because we need to add to the end of this when going into hidden else it just snap backs

            // Stored like Show's sequence, so a later Show or Hide kills it.
            _showTweenSequence?.Kill(false);
            var sequence = _showTweenSequence = DOTween.Sequence();
            if (goDownFirst && _visual.localPosition.y != (_startY + _hideDelta))
            {
                sequence.Append(_visual.DOLocalMoveY(_startY + _hideDelta, _moveDowntime)
                    .SetEase(Ease.InCubic));
            }
            sequence.Append(_visual.DOLocalMoveY(_startY + _selectedDelta, _moveUptime)
                    .SetEase(Ease.OutBounce)
                    .OnPlay(() => OnShowRiseStarted()));
            sequence.OnComplete(() => _isClickable = true);
        }

        protected virtual void OnShowRiseStarted()
        {
        }

        public void Hide(bool force = false)
        {
            // Clicks stop at once even while the board is still sinking.
            _isClickable = false;
            _visual.DOKill(false); // Complete: false because we just snap if they are not the same
            _showTweenSequence?.Kill(false); // A rise still playing would lift the board again and make it clickable

            if (!force)
            {
                _visual.DOLocalMoveY(_startY + _hideDelta, _moveDowntime)
                .SetEase(Ease.InCubic)
                .OnComplete(() => { gameObject.SetActive(false); });
            }
            else
            {
                _visual.localPosition = new Vector3(_visual.localPosition.x, _startY + _hideDelta, _visual.localPosition.z);
                gameObject.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_isClickable)
            {
                AudioSourcePool.PlayUserInteraction();
                OnClick();
            }
        }
    }
}
