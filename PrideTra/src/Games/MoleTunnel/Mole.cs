/*
 * Drives the mole from game messages. A clicked present is attached to the mole before it tweens
 * up to the surface. Unwrap and feedback results play hearts, a startle or a fall back
 * underground, and trigger contacts with ground chunks toggle digging. Each movement step
 * broadcasts its own message so other components can follow. Animator flags are set before a tween
 * and cleared in its OnComplete callback, so each state lasts exactly as long as its tween.
 */
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    [RequireComponent(typeof(Animator))]
    public sealed class Mole : MonoBehaviour
    {
        [SerializeField]
        private Transform _giftAnchor;

        [SerializeField]
        private ParticleSystem _diggingParticle;

        [SerializeField]
        private ParticleSystem _heartParticle;

        private Animator _animator;

        /// <summary>
        /// World-space Y targets for DOMoveY: -2.66 is underground and -0.5 is surfaced.
        /// </summary>
        private readonly float _underGroundY = -2.66f;
        private readonly float _aboveGroundY = -0.5f;

        [SerializeField]
        private float _jumpDuration = 0.25f;

        [SerializeField]
        private float _fallDuration = 0.25f;

        void Awake()
        {
            _animator = GetComponent<Animator>();
            // Keeps the particle off until the first ground chunk is entered.
            _diggingParticle.Stop();

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<DiggingCompletedMessage>(OnDiggingCompleted);
            MessageSystem.AddListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.AddListener<GiftUnwrappedMessage>(OnGiftUnwrappedMessage);
            MessageSystem.AddListener<GirlFriendGaveFeedbackMessage>(OnGirlfriendGaveFeedback);
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<DiggingCompletedMessage>(OnDiggingCompleted);
            MessageSystem.RemoveListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.RemoveListener<GiftUnwrappedMessage>(OnGiftUnwrappedMessage);
            MessageSystem.RemoveListener<GirlFriendGaveFeedbackMessage>(OnGirlfriendGaveFeedback);
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            //ALWAYS continue moling
            _animator.SetBool("walking", true);
        }

        private void OnPresentClicked(PresentClickedMessage message, object sender)
        {
            Gift activeGift = sender as Gift;
            // Relies on the sender being the clicked Gift; worldPositionStays false plus a zero
            // local position snaps it onto the anchor, so it moves with the mole.
            activeGift.transform.SetParent(_giftAnchor, false);
            activeGift.transform.localPosition = Vector3.zero;
            Jump();
        }

        private void Jump()
        {
            _animator.SetBool("jumping", true);
            MessageSystem.BroadCastToOthers(new MoleJumpMessage(), this);

            // OutBack overshoots past -0.5 before settling, and Surface runs once the tween ends.
            transform.DOMoveY(_aboveGroundY, _jumpDuration).SetEase(Ease.OutBack).OnComplete(Surface);
        }

        private void Surface()
        {
            _animator.SetBool("jumping", false);
            MessageSystem.BroadCastToOthers(new MoleSurfacedMessage(), this);
        }

        private void OnGiftUnwrappedMessage(GiftUnwrappedMessage message, object sender)
        {
            if(message.IsCorrectGift)
            {
                _heartParticle.Play();
            }
            else
            {
                _animator.SetTrigger("startle");
            }
        }

        private void OnGirlfriendGaveFeedback(GirlFriendGaveFeedbackMessage message, object sender)
        {
            // Positive feedback leaves the fall to OnExerciseCompleted.
            if(!message.WasPositiveFeedback)
            {
                Fall();
            }
        }

        private void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            // With five exercises, finished indices 0 to 3 make the mole fall back to dig again;
            // index 4 is the last, so the component removes itself instead.
            if(message.ExerciseNumber < MoleTunnelController.numberOfExercises - 1)
            {
                Fall();
            }
            else
            {
                // Removes only this component, not its GameObject; OnDestroy then unsubscribes
                // every handler.
                Destroy(this);
            }
        }

        private void Fall()
        {
            _animator.SetBool("falling", true);
            transform.DOMoveY(_underGroundY, _fallDuration).SetEase(Ease.InSine).OnComplete(Land);
        }

        private void Land()
        {
            _animator.SetBool("falling", false);
            MessageSystem.BroadCastToOthers(new MoleHitGroundMessage(), this);
        }

        /// <summary>
        /// The controller starts the next exercise on this MoleLandedMessage, not on the
        /// MoleHitGroundMessage that Land sends when the tween ends.
        /// </summary>
        public void OnMoleLandedAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new MoleLandedMessage(), this);
        }

        private void OnDiggingCompleted(DiggingCompletedMessage message, object sender)
        {
            _animator.SetBool("walking", false);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<GroundChunk>() != null)
            {
                MessageSystem.BroadCastToOthers(new GroundChunkEnteredMessage(), this);
                _animator.SetBool("digging", true);
                _diggingParticle.Play();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Digging is a flag, not a count: leaving any chunk clears it even if another chunk
            // still overlaps the mole.
            if (other.GetComponent<GroundChunk>() != null)
            {
                MessageSystem.BroadCastToOthers(new GroundChunkExitedMessage(), this);
                _animator.SetBool("digging", false);
                _diggingParticle.Stop();
            }
        }
    }
}
