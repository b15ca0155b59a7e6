/*
 * Opens and closes the curtain through the Animator bool "open". It closes when the photographer
 * is done and opens again when the act intermission is done, so it stays shut during the sequences
 * ActIntermission plays between those two messages.
 */
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(Animator))]
    public sealed class Curtain : MonoBehaviour
    {
        #region Unity Methods
        void Awake()
        {
            _animator = GetComponent<Animator>();
            MessageSystem.AddListener<PhotographerDoneMessage>(CloseCurtainEvent);
            MessageSystem.AddListener<ActIntermissionDoneMessage>(OpenCurtainEvent);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<PhotographerDoneMessage>(CloseCurtainEvent);
            MessageSystem.RemoveListener<ActIntermissionDoneMessage>(OpenCurtainEvent);
        }
        #endregion

        #region Private Methods
        private void OpenCurtainEvent(IMessage message, object sender)
        {
            // Both handlers take IMessage, so one method signature fits each message type they are
            // registered for.
            _animator.SetBool("open", true);
        }

        private void CloseCurtainEvent(IMessage message, object sender)
        {
            _animator.SetBool("open", false);
        }
        #endregion

        #region Fields
        private Animator _animator;
        #endregion
    }
}
