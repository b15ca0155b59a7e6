/*
 * A cat that holds one answer balloon per exercise and plays that answer's audio when clicked.
 * ShowCategory spawns a BalloonAnchor at the spawn point, gives it the answer and listens for that
 * anchor's correct or wrong message, whichever matches. Each handler drops the reference; the
 * wrong handler also shows a delayed disappointed pose. When any balloon reaches the rescue team,
 * the cat resets its pose and deflates any balloon it still holds, so the balloon that was not
 * picked floats away. SetClickable passes clickability on to the current anchor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Audio;
using PrideTra.Messages;



namespace PrideTra.Games.KittenRescue
{
    [RequireComponent(typeof(Animator))]
    public sealed class BalloonCat : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private Transform _balloonSpawn;
        [SerializeField] private BalloonAnchor _balloonAnchorPrefab;
        [SerializeField] private float _scareAnticipation = 0.25f;

        /// <summary>
        /// Null from the moment the answer is resolved until the next ShowCategory, which is why
        /// SetClickable and the arrival handler check it.
        /// </summary>
        private BalloonAnchor _currentBalloonAnchor;
        private Animator _animator;
        private AudioClip _audio;

        private bool _isClickable;



        private void Awake()
        {
            _animator = GetComponent<Animator>();

            MessageSystem.AddListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompletedMessage);
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectBalloonClicked, _currentBalloonAnchor);
            MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongBalloonClicked, _currentBalloonAnchor);
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompletedMessage);
        }




        public void SetClickable(bool isClickable)
        {
            _isClickable = isClickable;

            if(_currentBalloonAnchor != null)
                _currentBalloonAnchor.SetClickable(isClickable);
        }




        public void ShowCategory(KittenRescueCategory category, bool isCorrect)
        {
            // The anchor is parented to the cat's parent, not to the cat, so cat animation does
            // not move it.
            _currentBalloonAnchor = Instantiate(_balloonAnchorPrefab, _balloonSpawn.position, Quaternion.identity, transform.parent);
            _currentBalloonAnchor.SetAnswer(category.Value, isCorrect);
            _audio = category.Audio;

            // Only the listener matching isCorrect is added, because a correct anchor only
            // broadcasts CorrectAnswerGivenMessage and a wrong one only WrongAnswerGivenMessage.
            if(isCorrect)
                MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectBalloonClicked, _currentBalloonAnchor);
            else
                MessageSystem.AddListener<WrongAnswerGivenMessage>(OnWrongBalloonClicked, _currentBalloonAnchor);

            MessageSystem.BroadCastToAll(new CatAnswerInitializedMessage(isCorrect), this);
        }




        public void SetAnimationTrigger(int animationHash)
        {
            _animator.SetTrigger(animationHash);
        }




        #region Message Handlers
        private void OnCorrectBalloonClicked(CorrectAnswerGivenMessage message, object sender)
        {
            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectBalloonClicked, _currentBalloonAnchor);
            ForgetCurrentBalloon();
        }




        private void OnWrongBalloonClicked(WrongAnswerGivenMessage message, object sender)
        {
            // The coroutine waits _scareAnticipation seconds (0.25 by default) before setting the
            // disappointed pose, so the pose follows the pop.
            StartCoroutine(DoScare());

            // Removed before ForgetCurrentBalloon because the removal is keyed by the anchor that
            // the field still holds.
            MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongBalloonClicked, _currentBalloonAnchor);
            ForgetCurrentBalloon();
        }




        private IEnumerator DoScare()
        {
            yield return new WaitForSeconds(_scareAnticipation);
            _animator.SetBool("dissapointed", true);
        }




        private void OnBalloonArrivedAtRescueTeam(BalloonArrivedAtRescueTeamMessage message, object sender)
        {
            _animator.SetBool("dissapointed", false);
            _animator.SetTrigger("singlemaw");

            // The cat whose balloon was clicked has already dropped its reference, so only the cat
            // holding the unpicked balloon deflates it here.
            if(_currentBalloonAnchor != null)
                ForgetCurrentBalloon(true);
        }

        #endregion




        private void ForgetCurrentBalloon(bool mustBeDestroyed = false)
        {
            // Only the arrival path deflates the balloon; on the correct and wrong paths the
            // balloon moves or pops by itself, so the reference is simply dropped.
            if(mustBeDestroyed)
            {
                MessageSystem.BroadCastToOthers(new DeflatingBalloonMessage(), this);
                _currentBalloonAnchor.Deflate();
            }

            _currentBalloonAnchor = null;
        }




        private void OnAllExercisesCompletedMessage(AllExercisesCompletedMessage message, object sender)
        {
            _animator.SetBool("singing", true);
        }




        #region Event Handlers
        public void OnPointerDown(PointerEventData eventData)
        {
            if(_isClickable)
            {
                AudioSourcePool.PlayUserInteraction();

                // Plays the answer clip as a voice on the solo track, after the shared interaction
                // sound.
                AudioSourceData sourceData = default(AudioSourceData);
                sourceData.SetToMB20Voice();
                sourceData.clip = _audio;
                AudioSourcePool.Play(sourceData, new ActivationParams { isOnSoloTrack = true });
            }
        }
        #endregion
    }
}
