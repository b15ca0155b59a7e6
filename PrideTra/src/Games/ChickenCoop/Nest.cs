/*
 * Runs one nest in the ChickenCoop game: its nest and chick animations, the letter its chick shows
 * and the letter it asks for. NestController calls Appear, Disappear, ShowChick, HideChick and
 * DoGiveFeedback. IsVisible and HasChick, which is derived from SelectedLetter, change only after
 * the matching coroutine has waited out its time. This lets the controller poll them to know when
 * an animation is over. A wrong-feedback broadcast carries the nest that sent it, and nests
 * listening for it with a chick startle away from it.
 */
using System.Collections;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.ChickenCoop
{
    public sealed class Nest : MonoBehaviour
    {
        [Space(20)]
        [SerializeField]
        string _nestAppearTrigger = string.Empty;

        [Space(10)]
        [SerializeField]
        string _nestDisappearTrigger = string.Empty;
        [SerializeField]
        float _nestDisappearTime = 0.4f;

        [SerializeField]
        Animator _nestAnimator;

        [SerializeField]
        Animator _chickAnimator;

        [Space(10)]
        [SerializeField]
        string _chickAppearTrigger = string.Empty;

        [Space(10)]
        [SerializeField]
        string _chickDisappearTrigger = string.Empty;
        [SerializeField]
        float _chickDisappearTime = 0.4f;

        [Space(10)]
        [SerializeField]
        string _chickCorrectFeedbackBool = string.Empty;
        [SerializeField]
        float _chickCorrectFeedbackTime = 0.4f;

        [Space(10)]
        [SerializeField]
        string _chickWrongFeedbackBool = string.Empty;
        [SerializeField]
        float _chickWrongFeedbackTime = 0.4f;

        [Space(20)]
        [SerializeField]
        float _maxAnimationDelay = 1f;
        [Space(20)]
        [SerializeField]
        float _maxWrongReactionRotation = 30;
        [SerializeField]
        string _chickStartleLeftBool = string.Empty;
        [SerializeField]
        string _chickStartleRightBool = string.Empty;

        [Space(20)]
        [SerializeField]
        ParticleSystem _chickAppearParticles;
        [SerializeField]
        ParticleSystem _chickDisappearParticles;

        string _requestedLetter;
        Text[] _letterBoxes;

        public bool IsVisible { get; private set; }
        /// <summary>
        /// SelectedLetter is set to empty only after the hide animation has waited its time, so
        /// HasChick stays true until the chick is really gone.
        /// </summary>
        public bool HasChick { get { return !string.IsNullOrEmpty(SelectedLetter); } }
        public string SelectedLetter { get; private set; }

        void Awake()
        {
            _letterBoxes = GetComponentsInChildren<Text>();
            MessageSystem.AddListener<ChickWrongFeedbackStartedMessage>(OnOtherChickWrongFeedback);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ChickWrongFeedbackStartedMessage>(OnOtherChickWrongFeedback);
        }

        public void SetRequestedLetter(string letter)
        {
            _requestedLetter = letter;
        }

        public void PositionInScene(Transform parent)
        {
            // Both visuals start inactive. worldPositionStays false keeps the nest's local
            // transform under the new parent.
            _nestAnimator.gameObject.SetActive(false);
            _chickAnimator.gameObject.SetActive(false);
            transform.SetParent(parent, false);
        }

        public void Appear()
        {
            if (!IsVisible)
            {
                // Re-entry is guarded only by IsVisible, which DoAppear sets after its random
                // delay.
                StartCoroutine(DoAppear());
            }
        }

        IEnumerator DoAppear()
        {
            yield return new WaitForSeconds(Random.value * _maxAnimationDelay);
            _nestAnimator.gameObject.SetActive(true);
            _nestAnimator.SetTrigger(_nestAppearTrigger);
            // Set only after the delay, so a caller polling IsVisible sees the nest as hidden
            // until the animation has started.
            IsVisible = true;
        }

        public void Disappear()
        {
            if (IsVisible)
            {
                StartCoroutine(DoDisappear());
            }
        }

        IEnumerator DoDisappear()
        {
            if (HasChick)
            {
                // A nest that still holds a chick hides it first and waits for that to finish
                // before the nest leaves.
                yield return StartCoroutine(DoHideChick());
            }
            yield return new WaitForSeconds(Random.value * _maxAnimationDelay);
            // The animator is reactivated because PositionInScene may have left it inactive, and a
            // trigger on an inactive animator would have no visible effect.
            _nestAnimator.gameObject.SetActive(true);
            _nestAnimator.SetTrigger(_nestDisappearTrigger);
            yield return new WaitForSeconds(_nestDisappearTime);
            // Cleared only after _nestDisappearTime, so NestController's wait for all nests to be
            // hidden covers the whole animation.
            IsVisible = false;
        }

        public bool ShowChick(string letter)
        {
            // The same letter is written to every Text under the nest.
            foreach (Text t in _letterBoxes)
            {
                t.text = letter;
            }

            SelectedLetter = letter;
            _chickAnimator.gameObject.SetActive(true);
            _chickAppearParticles.Play();
            _chickAnimator.SetTrigger(_chickAppearTrigger);
            // True when the shown letter is the one this nest asks for; NestController stops
            // taking letters as soon as this is false.
            return letter == _requestedLetter;
        }

        public void HideChick()
        {
            if (HasChick)
            {
                StartCoroutine(DoHideChick());
            }
        }

        IEnumerator DoHideChick()
        {
            _chickAnimator.SetTrigger(_chickDisappearTrigger);
            _chickDisappearParticles.Play();
            yield return new WaitForSeconds(_chickDisappearTime);
            SelectedLetter = string.Empty;
            _chickAnimator.gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the correct or wrong chick animation for a fixed time and announces it. Callers
        /// yield on this to run the nests' feedback one after another.
        /// </summary>
        public IEnumerator DoGiveFeedback()
        {
            if (SelectedLetter == _requestedLetter)
            {
                _chickAnimator.SetBool(_chickCorrectFeedbackBool, true);
                MessageSystem.BroadCastToOthers(new ChickCorrectFeedbackStartedMessage(), this);
                yield return new WaitForSeconds(_chickCorrectFeedbackTime);
                _chickAnimator.SetBool(_chickCorrectFeedbackBool, false);
            }
            else
            {
                _chickAnimator.SetBool(_chickWrongFeedbackBool, true);
                // The message carries this nest, so listening nests can work out which side the
                // wrong answer came from.
                MessageSystem.BroadCastToOthers(new ChickWrongFeedbackStartedMessage(this), this);
                yield return new WaitForSeconds(_chickWrongFeedbackTime);
                _chickAnimator.SetBool(_chickWrongFeedbackBool, false);
            }
        }

        void OnOtherChickWrongFeedback(ChickWrongFeedbackStartedMessage message, object sender)
        {
            StartCoroutine(DoReactOnWrongFeedback(message.Nest));
        }

        IEnumerator DoReactOnWrongFeedback(Nest other)
        {
            if (HasChick)
            {
                Quaternion startRotation = _chickAnimator.transform.rotation;
                // Scales the tilt by how far away the answering nest is, relative to the widest
                // spread NestController has set. If the other nest is 0.75 away and the spread is
                // 1.5, the factor is 0.5, which gives 15° with the default 30.
                float distanceFactor = Mathf.Abs(other.transform.position.x - transform.position.x) / NestController.MaxDistanceBetweenNests;
                float rotationAmount = _maxWrongReactionRotation * distanceFactor;
                bool isAnsweringNestToLeft = other.transform.position.x < transform.position.x;
                string startlebool = isAnsweringNestToLeft ? _chickStartleLeftBool : _chickStartleRightBool;
                // A nest to the left flips the sign, so the chick tilts the other way and the
                // matching startle bool is used.
                rotationAmount *= isAnsweringNestToLeft ? -1 : 1;
                _chickAnimator.transform.Rotate(Vector3.forward * rotationAmount);
                _chickAnimator.SetBool(startlebool, true);
                yield return new WaitForSeconds(_chickWrongFeedbackTime);
                _chickAnimator.SetBool(startlebool, false);
                // The rotation saved at the start is restored so that repeated startles do not add
                // up.
                _chickAnimator.transform.rotation = startRotation;
            }
        }
    }
}
