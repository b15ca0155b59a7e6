/*
 * Animates a decorative chicken that reacts to game messages. It fires a startle trigger on the
 * Animator found among its children whenever wrong-letter feedback starts, and sets the awake flag
 * once the chicken coop game ends. Its listeners live from Awake to OnDestroy.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public class BackgroundChicken : MonoBehaviour
    {
        private Animator _animator;

        private void Awake()
        {
            _animator = this.SafeGetChildComponent<Animator>(false);

            MessageSystem.AddListener<ChickWrongFeedbackStartedMessage>(OnWrongLetter);
            MessageSystem.AddListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ChickWrongFeedbackStartedMessage>(OnWrongLetter);
            MessageSystem.RemoveListener<ChickenCoopEndedMessage>(OnGameEnded);
        }

        private void OnWrongLetter(ChickWrongFeedbackStartedMessage message, object sender)
        {
            _animator.SetTrigger("startle");
        }

        private void OnGameEnded(ChickenCoopEndedMessage message, object sender)
        {
            _animator.SetBool("awake", true);
        }
    }
}
