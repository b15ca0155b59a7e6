/*
 * Shows the question card. ShowQuestion puts the question image on the child RawImage and triggers
 * the take-card animation, HideQuestion triggers the hide animation, and the bear turns happy once
 * all exercises are completed.
 */
using UnityEngine;
using UnityEngine.UI;
using PrideTra.Helpers;
using PrideTra.Messages;



namespace PrideTra.Games.KittenRescue
{
    [RequireComponent(typeof(Animator))]
    public sealed class Bear : MonoBehaviour
    {
        private RawImage _image;
        private Animator _animator;



        private void Awake()
        {
            _image = this.SafeGetChildComponent<RawImage>(false);
            _animator = GetComponent<Animator>();

            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesComplete);
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesComplete);
        }




        public void ShowQuestion(KittenRescueQuestion question)
        {
            // The texture is set before the trigger, so the card already shows the new image when
            // the animation starts.
            _image.texture = question.Image;
            _animator.SetTrigger("takecard");
        }




        public void HideQuestion()
        {
            _animator.SetTrigger("hidecard");
        }




        #region Message Handlers
        private void OnAllExercisesComplete(AllExercisesCompletedMessage message, object sender)
        {
            _animator.SetBool("happy", true);
        }

        #endregion
    }
}
