using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Frame handler to click through the variations within an exercise
    /// - the label and games are NOT able to do this.
    /// - supports auto cycling frames.
    /// </summary>
    [ExecuteInEditMode]
    public sealed class FrameHandler : MonoBehaviour
    {
        /// <summary>
        /// The frames are the direct children; their count is taken once in Awake, so children
        /// added later are never shown.
        /// </summary>
        private int _nbFrames = -1;

        [SerializeField]
        private int _frame;

        private int _lastFrame = -1;
        [SerializeField] private float _frameLength = 0.2f;

        #region Auto Animate

        [Header("Auto Animate")]
        [SerializeField]
        private bool _autoAnimate;

        private bool _previouslyAnimating;
        private float _startTime = -1;

        #endregion
    
        #region Public Fields
        #region Public API

        public int FrameCount { get { return _nbFrames; } }
        public int CurrentFrame { get { return _frame; } set { _frame = value; } }
        
        public bool AutoAnimate { get { return _autoAnimate; } set { _autoAnimate = value; } }
    
        public float FrameLength { get { return _frameLength; } set { _frameLength = value; } }
        #endregion
        #endregion

        #region Private Fields
        /// <summary>
        /// An indexer for easy access to the frame children.
        /// Does not perform index bounds checking, so please ensure valid indices.
        /// </summary>
        private GameObject this[int i] => transform.GetChild(i).gameObject;
        #endregion

        #region Unity Methods
        private void Awake()
        {
            _nbFrames = transform.childCount;
        }

        public void LateUpdate()
        {
            if (Application.isPlaying)
                UpdateAutoAnimate();

            // Children are toggled only when the frame changes, whether the change comes from auto
            // animation or from the property.
            if (_lastFrame != CurrentFrame)
            {
                UpdateVisual();
                _lastFrame = CurrentFrame;
            }
        }

        private void UpdateAutoAnimate()
        {
            if (_autoAnimate)
            {
                if (!_previouslyAnimating)
                {
                    _startTime = Time.time;
                    _previouslyAnimating = true;
                }

                // Counts frames since animation started and wraps round, e.g. at 0.2 s per frame,
                // 1.1 s with 4 frames gives frame 5 % 4 = 1; a frame count of 0 throws here.
                CurrentFrame = (int) ((Time.time - _startTime) / _frameLength) % _nbFrames;
            }
            else
            {
                _previouslyAnimating = false;
            }
        }

        #endregion

        private void UpdateVisual()
        {
            for(var i = 0; i < _nbFrames; i++)
            {
                // Exactly one child is active; a frame outside the range hides all of them.
                this[i].SetActive(i == CurrentFrame);
            }
        }
    }
}
