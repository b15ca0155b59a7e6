/*
 * Draws a game progress bar split into equal parts by dividers and fills it smoothly toward a
 * target fraction. A game-initialized message resets progress to zero, and SetPartCount builds the
 * dividers. Each Progress call raises the target by one part. Update then moves the shown fill
 * toward the target at a fixed speed, hiding the divider just reached and hiding the paper once
 * the last part is filled. Instruction messages under the bar are shown on request and hidden on
 * wake, on each step and when the game closes.
 */
using System.Collections.Generic;
using PrideTra.Games;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.UI {
    /// <summary>
    /// User interface progress bar for games
    /// </summary>
    public sealed class ProgressBar : MonoBehaviour {
        /// <summary>
        /// Front dividers only, in order; index i - 1 holds the divider at part boundary i.
        /// </summary>
        private readonly List<RectTransform> _currentFrontDividers = new List<RectTransform>();
        /// <summary>
        /// Holds both front and back dividers, so all of them are destroyed when the part count
        /// changes.
        /// </summary>
        private readonly List<RectTransform> _allCurrentDividers = new List<RectTransform>();
        [SerializeField]
        private float _fillSpeed = 0.3f;
        [SerializeField]
        private RectTransform _mask;
        [SerializeField]
        private RectTransform _paper;
        [SerializeField]
        private RectTransform _dividers;
        [SerializeField]
        private RectTransform _dividerPrefab;
        [SerializeField]
        private RectTransform _backDividers;
        [SerializeField]
        private RectTransform _backDividerPrefab;
        [SerializeField]
        private AdditionalInstruction _instructions;
        /// <summary>
        /// Target fill fraction from 0 to 1; _shownProgress lags behind it and catches up in
        /// Update.
        /// </summary>
        private float _actualProgress;
        private float _shownProgress;
        private int _totalParts;
        private int _currentPart;

        private void Awake() {
            MessageSystem.AddListener<GameInitializedMessage>(OnGameInitialized);
            MessageSystem.AddListener<GameClosedMessage>(OnGameClosed);
            HideMessage();
        }

        private void OnDestroy() {
            MessageSystem.RemoveListener<GameInitializedMessage>(OnGameInitialized);
            MessageSystem.RemoveListener<GameClosedMessage>(OnGameClosed);
        }

        private void OnGameInitialized(GameInitializedMessage message, object sender) {
            _actualProgress = 0;
            _shownProgress = 0;
            _currentPart = 0;
            _paper.gameObject.SetActive(true);
            UpdateFillWidth();
        }

        /// <summary>
        /// Set the amount of parts in the progress bar
        /// </summary>
        /// <param name="parts">Amount of parts in the progress bar</param>
        public void SetPartCount(int parts)
        {
            // Dividers are rebuilt only when the count changes; with the same count, the existing
            // front dividers are just shown again below.
            if (_totalParts != parts)
            {
                foreach (var current in _allCurrentDividers)
                {
                    Destroy(current.gameObject);
                }

                _allCurrentDividers.Clear();
                _currentFrontDividers.Clear();
                _totalParts = parts;
                // Example: width 300 and 3 parts give part 100, and the loop places 2 dividers at
                // x = 100 and x = 200.
                var part = _dividers.rect.width / _totalParts;

                for (var i = 1; i < _totalParts; i++)
                {
                    var div = Instantiate(_dividerPrefab, _dividers);
                    var backDiv = Instantiate(_backDividerPrefab, _backDividers);
                    div.anchoredPosition = backDiv.anchoredPosition = Vector3.right * (i * part);
                    _currentFrontDividers.Add(div);
                    _allCurrentDividers.Add(div);
                    _allCurrentDividers.Add(backDiv);
                }
            }

            // Re-enables front dividers that were hidden during a previous run, since an unchanged
            // count skips the rebuild.
            foreach (var front in _currentFrontDividers)
            {
                front.gameObject.SetActive(true);
            }
        }

        private void Update() {
            if (_shownProgress >= _actualProgress) {
                return;
            }

            // _fillSpeed is a fraction per second, so 0.3 fills a whole bar in about 3.3 seconds.
            _shownProgress += _fillSpeed * Time.deltaTime;
            _shownProgress = Mathf.Min(_shownProgress, _actualProgress);
            UpdateFillWidth();

            // The steps below run only on the frame the fill reaches the target.
            if (_shownProgress != _actualProgress) {
                return;
            }

            // There are _totalParts - 1 dividers, so none sits at the end and nothing is hidden
            // after the last part.
            if (_currentPart != _totalParts) {
                _currentFrontDividers[_currentPart - 1].gameObject.SetActive(false);
            }

            _paper.gameObject.SetActive(_currentPart != _totalParts);
        }

        /// <summary>
        /// Show the next step in the progress bar
        /// </summary>
        public void Progress() {
            // Hides the divider of the boundary the previous step reached, in case Update had not
            // finished filling to it.
            if (_currentPart > 0 && _currentPart < _totalParts)
            {
                _currentFrontDividers[_currentPart - 1].gameObject.SetActive(false);
            }

            _currentPart++;
            // With 3 parts, a fourth call stays at 3, so the target remains 1.
            _currentPart = Mathf.Clamp(_currentPart, 0, _totalParts);
            // Example: 2 of 4 parts sets the target to 0.5.
            SetProgress(_currentPart / (float) _totalParts);
            HideMessage();
        }

        /// <summary>
        /// Show a message under the progress bar
        /// </summary>
        /// <param name="messageKey">Message key to be shown. Format <see cref="SubjectName"/>'s string representation</param>
        public void ShowMessage(string messageKey)
        {
            _instructions.Show(messageKey);
        }

        /// <summary>
        /// Hide the message text under the progress bar
        /// </summary>
        public void HideMessage()
        {
            _instructions.Hide();
        }

        private void SetProgress(float progress) {
            _actualProgress = Mathf.Clamp(progress, 0, 1);
        }

        private void UpdateFillWidth() {
            // Example: width 300 and shown progress 0.5 give a mask width of 150 and move the
            // paper to x = 150.
            _mask.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _dividers.rect.width * (1 - _shownProgress));
            _paper.anchoredPosition = Vector3.right * _dividers.rect.width * _shownProgress;
        }

        private void OnGameClosed(GameClosedMessage message, object sender) {
            HideMessage();
        }
    }
}
