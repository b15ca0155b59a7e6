/*
 * Brings the one QuestionGiver found in the scene into this room. Activate parents it at the
 * marked location with zero offset, copies this object's local rotation onto it, animates it in
 * and starts listening for all correct answers, which animate it out. SetQuestion hands it the
 * exercise, so Activate must run first or _questionGiver is still null.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class Interior : MonoBehaviour
    {
        #region Variables

        [SerializeField] private Transform _questionGiverLocation;
        private QuestionGiver _questionGiver;

        #endregion Variables

        #region Unity Overrides

        public void Activate()
        {
            // Found by type each time Activate runs; throws further down if no QuestionGiver
            // exists.
            _questionGiver = FindObjectOfType<QuestionGiver>();
            _questionGiver.transform.parent = _questionGiverLocation;
            _questionGiver.transform.localPosition = Vector3.zero;

            // Make the question giver's forward the same as the additive room parent's
            _questionGiver.transform.localRotation = transform.localRotation;

            _questionGiver.AnimateIn();

            // Subscribed here rather than in Awake, so the room reacts only after it has been
            // activated.
            MessageSystem.AddListener<AllCorrectAnswersSelectedMessage>(OnAllCorrectAnswersGiven);
        }

        private void OnDestroy()
        {
            // Drops the subscription when the room is destroyed.
            MessageSystem.RemoveListener<AllCorrectAnswersSelectedMessage>(OnAllCorrectAnswersGiven);
        }

        #endregion

        #region Message handling

        private void OnAllCorrectAnswersGiven(AllCorrectAnswersSelectedMessage message, object sender)
        {
            _questionGiver.AnimateOut();
        }

        #endregion Message handling

        #region Floor-related

        public void SetQuestion(PlatformerExercise exercise)
        {
            _questionGiver.Exercise = exercise;
        }

        #endregion
    }
}
