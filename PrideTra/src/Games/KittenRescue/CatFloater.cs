/*
 * Moves one balloon cat between a ground spot and a hover spot in response to game messages. Awake
 * stores the starting local position as the ground spot. It stores a hover target with the same x
 * and z but y set to _startHeight, then subscribes to messages. An exercise start lifts the cat
 * and lets Update bob it on a sine wave, while a correct or wrong answer drops it back. Only one
 * movement coroutine is held in _floatingRoutine, and every handler that starts one first stops
 * the previous one. CatAnswerInitializedMessage decides whether this cat holds the correct answer
 * and whether the wrong-answer listener is attached.
 */
using System.Collections;
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using TMPro;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public sealed class CatFloater : MonoBehaviour
    {
        #region Fields

        [SerializeField] private float _startHeight = 0.8f;

        private enum CatColor { RED, GREY }
        /// <summary>
        /// Selects which hang and fall animator triggers are sent to the BalloonCat.
        /// </summary>
        [SerializeField] private CatColor _catColor;

        private BalloonCat _balloonCat;

        private const float _sineAmplitudeMultiplier = 0.2f;
        private static readonly int _hangingRedAnimatorHash = Animator.StringToHash("hangRed");
        private static readonly int _hangingGreyAnimatorHash = Animator.StringToHash("hangGrey");
        private static readonly int _fallingRedAnimatorHash = Animator.StringToHash("fallRed");
        private static readonly int _fallingGreyAnimatorHash = Animator.StringToHash("fallGrey");
        /// <summary>
        /// Static, so every instance shares the same wait objects instead of allocating new ones
        /// per coroutine.
        /// </summary>
        private static readonly WaitForSeconds _flutterDropDelay = new WaitForSeconds(2.75f);
        private static readonly WaitForSeconds _floatDelay = new WaitForSeconds(0.8f);
        private const float _floatTransitionDuration = 0.6f;
        private const float _correctDropTransitionDuration = 0.4f;
        /// <summary>
        /// The random phase range keeps cats created at the same moment from bobbing in step.
        /// </summary>
        private const float _minRandomSinOffset = 10f;
        private const float _maxRandomSinOffset = 20f;

        private Coroutine _floatingRoutine;
        private Vector3 _groundPosition;
        private Vector3 _floatPosition;
        private bool _doFloatSine;
        /// <summary>
        /// Set true only when a fall lerp completes, and cleared when a float-up begins after its
        /// delay; a cat that has already landed ignores later correct-answer drops.
        /// </summary>
        private bool _hasDropped;
        private bool _isCorrect;
        /// <summary>
        /// Tracks the wrong-answer subscription so it is added at most once and can be removed when
        /// the cat's role changes or it fires.
        /// </summary>
        private bool _hasAddedWrongListener;
        private float _randomSinOffset;

        #endregion

        #region Unity API

        private void Awake()
        {
            _balloonCat = GetComponentInChildren<BalloonCat>();

            _groundPosition = transform.localPosition;
            _floatPosition = _groundPosition;
            _floatPosition.y = _startHeight;

            _randomSinOffset = UnityEngine.Random.Range(_minRandomSinOffset, _maxRandomSinOffset);

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven, null);
            MessageSystem.AddListener<CatAnswerInitializedMessage>(OnCatAnswerInitialized, _balloonCat);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven, null);
            // Also removed here because the wrong-answer listener is still attached if this cat
            // never received a wrong answer.
            MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven, null);
            MessageSystem.RemoveListener<CatAnswerInitializedMessage>(OnCatAnswerInitialized, _balloonCat);
        }

        private void Update()
        {
            if (_doFloatSine)
            {
                // Example: with a hover y of 0.8, the sine in -1..1 scaled by 0.2 keeps y between
                // 0.6 and 1.0.
                transform.localPosition = _floatPosition + new Vector3(0f, Mathf.Sin(Time.time + _randomSinOffset) * _sineAmplitudeMultiplier, 0f);
            }
        }

        #endregion

        #region Message Handlers

        private void OnCatAnswerInitialized(CatAnswerInitializedMessage message, object sender)
        {
            _isCorrect = message.IsCorrect;

            // Removing first means a cat initialised twice never holds two subscriptions, and a
            // cat that becomes correct loses the old one.
            if (_hasAddedWrongListener)
            {
                MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven, null);
                _hasAddedWrongListener = false;
            }

            if (!_isCorrect)
            {
                MessageSystem.AddListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven, null);
                _hasAddedWrongListener = true;
            }
        }

        private void OnCorrectAnswerGiven(CorrectAnswerGivenMessage message, object sender)
        {
            _balloonCat.SetClickable(false);

            // A cat that already fell, for example after a wrong answer, is not moved again; one
            // still mid-fall has _hasDropped false and restarts its fall from its current
            // position.
            if (!_hasDropped)
            {
                TryStopFloatingRoutine();

                if (_isCorrect)
                {
                    _floatingRoutine = StartCoroutine(DoFallDown());
                }
                else
                {
                    // The cat that is not correct waits 2.75 s before dropping, while the correct
                    // cat falls immediately in the branch above.
                    _floatingRoutine = StartCoroutine(DoDelayedFallDown(_flutterDropDelay));
                }
            }
        }

        private void TryStopFloatingRoutine()
        {
            if (_floatingRoutine != null)
            {
                StopCoroutine(_floatingRoutine);
            }
        }

        private void OnWrongAnswerGiven(WrongAnswerGivenMessage message, object sender)
        {
            // Only a cat marked wrong subscribes to this message, so it drops that cat at once and
            // then unsubscribes, firing at most once per initialisation.
            _balloonCat.SetClickable(false);

            TryStopFloatingRoutine();
            _floatingRoutine = StartCoroutine(DoFallDown());

            MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven, null);
            _hasAddedWrongListener = false;
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            TryStopFloatingRoutine();
            _floatingRoutine = StartCoroutine(DoFloatUp());
        }

        #endregion

        #region Co-Routines

        private IEnumerator DoFloatUp()
        {
            // _hasDropped is cleared only after the delay, so during the wait a correct answer
            // would still be ignored for a cat that had landed.
            yield return _floatDelay;

            _hasDropped = false;
            _balloonCat.SetAnimationTrigger(_catColor == CatColor.RED ? _hangingRedAnimatorHash : _hangingGreyAnimatorHash);
            yield return DoLerpToPosition(_floatPosition, _floatTransitionDuration);

            // Bobbing starts only after the lerp ends, because Update would otherwise overwrite
            // the lerp's position every frame.
            _doFloatSine = true;
            _balloonCat.SetClickable(true);
        }

        private IEnumerator DoDelayedFallDown(WaitForSeconds delay)
        {
            yield return delay;
            yield return DoFallDown();
        }

        private IEnumerator DoFallDown()
        {
            // Turn off bobbing first so Update does not fight the fall lerp.
            _doFloatSine = false;
            _balloonCat.SetAnimationTrigger(_catColor == CatColor.RED ? _fallingRedAnimatorHash : _fallingGreyAnimatorHash);
            yield return DoLerpToPosition(_groundPosition, _correctDropTransitionDuration);

            _hasDropped = true;
        }

        private IEnumerator DoLerpToPosition(Vector3 position, float duration)
        {
            float elapsedTime = 0f;
            // Starting from the current position lets an interrupted move continue smoothly from
            // wherever the cat is.
            Vector3 startPosition = transform.localPosition;

            // The loop samples t = elapsed / duration up to about 1, and the final assignment
            // snaps exactly onto the target. For example, 0.4 s with 0.1 s frames samples t near
            // 0, 0.25, 0.5, 0.75 and 1, then snaps.
            while (elapsedTime <= duration)
            {
                transform.localPosition = Vector3.Lerp(startPosition, position, elapsedTime / duration);

                elapsedTime += Time.deltaTime;
                yield return null;
            }

            transform.localPosition = position;
        }

        #endregion
    }
}
