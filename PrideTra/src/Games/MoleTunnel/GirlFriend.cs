/*
 * Plays the character who receives the clicked gift and reacts to the answer inside it.
 * OnPresentClicked records the sender as the current gift. MoleSurfacedMessage carries that gift
 * to her anchor and opens it, and GiftHasOpenedMessage swaps it for an unwrapped gift drawn from
 * the good or bad playlist. She then kisses and walks away on a correct answer or throws the gift
 * on a wrong one, broadcasting feedback messages along the way. She also shows each exercise's
 * subject in her balloon and shifts left with the ground.
 */
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

namespace PrideTra.Games.MoleTunnel
{
    [RequireComponent(typeof(Animator))]
    public class GirlFriend : MonoBehaviour
    {
        [SerializeField] float _scaleSpeed = 0.1f;
        [SerializeField] Transform _giftAnchor;
        [SerializeField] UnwrappedGift[] _goodGiftPrototypes;
        [SerializeField] UnwrappedGift[] _badGiftPrototypes;
        [SerializeField] TextBalloon _balloon;

        Animator _animator;
        Gift _currentGift;
        UnwrappedGift _unwrappedGift;
        /// <summary>
        /// Separate playlists, so good and bad gifts are drawn from their own prototype arrays.
        /// </summary>
        Playlist<UnwrappedGift> _goodGifts;
        Playlist<UnwrappedGift> _badGifts;
        /// <summary>
        /// Set once all exercises are done; the next walk-off then destroys her instead of moving
        /// her on.
        /// </summary>
        bool _mustBeDestroyedOnArrival;

        void Awake()
        {
            _goodGifts = new Playlist<UnwrappedGift>(_goodGiftPrototypes);
            _goodGifts.ShuffleOnLoop = true;
            _goodGifts.Shuffle();

            _badGifts = new Playlist<UnwrappedGift>(_badGiftPrototypes);
            _badGifts.ShuffleOnLoop = true;
            _badGifts.Shuffle();

            _animator = GetComponent<Animator>();
            _animator.speed = 1; // Used in debug to speed up animations.

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<MoleSurfacedMessage>(OnMoleSurfaced);
            MessageSystem.AddListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.AddListener<GiftHasOpenedMessage>(OnGiftHasOpened);
            MessageSystem.AddListener<GroundMovedMessage>(OnGroundMoved);
            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<MoleSurfacedMessage>(OnMoleSurfaced);
            MessageSystem.RemoveListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.RemoveListener<GiftHasOpenedMessage>(OnGiftHasOpened);
            MessageSystem.RemoveListener<GroundMovedMessage>(OnGroundMoved);
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _balloon.Show(message.Exercise.SubjectText, message.Exercise.WordAudio, false, message.Exercise.SubjectImage);
        }

        void OnMoleSurfaced(MoleSurfacedMessage message, object sender)
        {
            // Relies on a PresentClickedMessage having set _currentGift before the mole surfaces.
            StartCoroutine(DoExchangeGifts());
        }

        IEnumerator DoExchangeGifts()
        {
            yield return new WaitForSeconds(0.18f);

            // Drifts the gift 0.4 right over 0.2 s while it shrinks; the drift is killed once
            // shrinking ends, before the gift moves onto the anchor.
            var tween = _currentGift.transform.DOMove(Vector3.right * 0.4f, 2.0f * 0.1f).SetRelative();
            yield return _currentGift.transform.DOScale(0.000001f, _scaleSpeed).WaitForCompletion();

            tween.Kill();
            // worldPositionStays false plus a zero local position put the gift exactly on the
            // anchor while it is almost invisible.
            _currentGift.transform.SetParent(_giftAnchor, false);
            _currentGift.transform.localPosition = Vector3.zero;

            yield return _currentGift.transform.DOScale(1, _scaleSpeed).WaitForCompletion();
            yield return new WaitForSeconds(0.25f);

            _currentGift.Open();
        }

        void OnGiftHasOpened(GiftHasOpenedMessage message, object sender)
        {
            StartCoroutine(DoUnpackGift());
        }

        IEnumerator DoUnpackGift()
        {
            // Correctness is read once here and reused by every branch below.
            var correctGift = _currentGift.IsCorrect;
            yield return new WaitForSeconds(0.25f);

            _currentGift.transform.DOScale(0.000001f, _scaleSpeed);

            var prototype = _currentGift.IsCorrect ? _goodGifts.Next() : _badGifts.Next();
            _unwrappedGift = Instantiate(prototype);
            // The unwrapped gift starts 0.4 above the wrapped one at near-zero scale and floats up
            // another 0.3 over 1 s while it grows.
            _unwrappedGift.transform.position = (_currentGift.transform.position) + Vector3.up * 0.4f;
            _unwrappedGift.transform.localScale = Vector3.one * 0.000001f;
            _unwrappedGift.transform.DOMove(Vector3.up * 0.3f, 1f).SetRelative();

            // Inform exercise that the gift has arrived, so that next answer sphere can be shown at the end of the trajectory.
            MessageSystem.BroadCastToOthers<GiftUnwrappedMessage>(new GiftUnwrappedMessage(correctGift), this);

            if (!correctGift)
            {
                MessageSystem.BroadCastToOthers<NegativeFeedbackStartedMessage>(new NegativeFeedbackStartedMessage(), this);

                // An empty sequence serves as a 0.3 s timer before the throw animation.
                DOTween.Sequence().AppendInterval(0.3f).OnComplete(() =>
                {
                    _animator.SetTrigger("throwgift");
                });
            }
            else // correct gift
            {
                MessageSystem.BroadCastToOthers<PositiveFeedbackStartedMessage>(new PositiveFeedbackStartedMessage(), this);

                _animator.SetTrigger("kiss");
            }

            yield return _unwrappedGift.transform.DOScale(1, _scaleSpeed).WaitForCompletion();

            // The wrapped gift is destroyed only after the unwrapped one has finished growing.
            Destroy(_currentGift.gameObject);

            // For a correct gift, the feedback message below is sent as soon as the walk-off
            // starts, not when it ends.
            if (correctGift)
            {
                yield return new WaitForSeconds(1.89f);
                // Parenting to the anchor makes the unwrapped gift travel with her as she walks
                // away.
                _unwrappedGift.transform.SetParent(_giftAnchor);
                WalkAway();
            }
            else // incorrect gift
            {
                yield return new WaitForSeconds(1.4f);
                _unwrappedGift.DOKill(false);
                _unwrappedGift.ThrowAway();
            }

            // Enable next Mole to surface
            MessageSystem.BroadCastToOthers<GirlFriendGaveFeedbackMessage>(new GirlFriendGaveFeedbackMessage(correctGift), this);
        }

        void WalkAway()
        {
            // Hide balloon while walking off
            _balloon.Hide();

            _animator.SetBool("running", true);
            // Runs 7 units right over 0.7 s; EndPositiveFeedback then destroys her or jumps her
            // another 8 right, 15 units in all.
            transform.DOMoveX(7, 0.7f).SetRelative().OnComplete(EndPositiveFeedback).SetEase(Ease.InSine);
        }

        void EndPositiveFeedback()
        {
            if (_mustBeDestroyedOnArrival)
            {
                Destroy(gameObject);
            }
            else
            {
                _animator.SetBool("running", false);
                transform.Translate(Vector3.right * 8);
            }
            // The unwrapped gift was parented to her anchor in DoUnpackGift, so it is removed here
            // in both branches.
            Destroy(_unwrappedGift.gameObject);
        }

        private void OnPresentClicked(PresentClickedMessage message, object sender)
        {
            _currentGift = sender as Gift;
        }

        private void OnGroundMoved(GroundMovedMessage message, object sender)
        {
            // Subtracts the ground's leftward travel so she keeps her place relative to the
            // scrolling chunks.
            transform.position = new Vector3(transform.position.x - message.Translation, transform.position.y, transform.position.z);
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            _mustBeDestroyedOnArrival = true;
        }
    }
}
