/*
 * Starts a ventilator by firing its Animator's TurnOn trigger when a game speed is chosen,
 * whatever that speed is.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(Animator))]
    public sealed class Ventilator : MonoBehaviour
    {
        /// <summary>
        /// Hash computed once, so the trigger is set by id instead of by string.
        /// </summary>
        private static readonly int _turnOnTriggerHash = Animator.StringToHash("TurnOn");

        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            _animator.SetTrigger(_turnOnTriggerHash);
        }
    }
}
