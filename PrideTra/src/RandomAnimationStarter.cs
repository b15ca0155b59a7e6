using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Helpers;

namespace PrideTra
{
    /// <summary>
    /// Plays an Animator Trigger from a list of random triggers
    /// </summary>
    public sealed class RandomAnimationStarter : StateMachineBehaviour
    {
        [SerializeField]
        [Range(0, 100)]
        private int _minimumTimeBetweenAnimations;

        [SerializeField]
        [Range(0, 100)]
        private int _maximumTimeBetweenAnimations;

        [SerializeField]
        private bool _allowRepeatingAnimations = true;

        [SerializeField]
        private List<string> _triggers;

        private Animator _animator;

        private int _last = 0;

        /// <summary> Starts a coroutine to play the next animation </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Only the first animator is kept, and later entries reuse it.
            if (_animator == null)
                _animator = animator;

            // When no triggers are set in the inspector, every Trigger parameter on the animator
            // is used.
            if (_triggers == null || _triggers.Count == 0)
                _triggers = GetTriggers();

            // Runs on the shared scene runner because a StateMachineBehaviour cannot host
            // coroutines. Each state entry schedules one trigger.
            CoroutineRunner.StartSceneRoutine(WaitForNextAnimation());
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        /// <summary> Waits for a random amount of seconds, then plays a random animation </summary>
        private IEnumerator WaitForNextAnimation()
        {
            // This is the int overload of Random.Range, so the maximum is excluded. Equal min and
            // max waits exactly that many seconds.
            var waitTime = Random.Range(_minimumTimeBetweenAnimations, _maximumTimeBetweenAnimations);
            yield return new WaitForSeconds(waitTime);

            PlayRandomAnimation();
        }

        /// <summary> Sets a random trigger from the given triggers on the Animator Controller </summary>
        private void PlayRandomAnimation()
        {
            int random;
            var max = _triggers.Count;
            // Rerolls only when repeats are disallowed and there is more than one trigger, so a
            // single trigger cannot loop forever.
            do
            {
                random = Random.Range(0, max);
            } while (random == _last && !_allowRepeatingAnimations && max > 1);

            _animator.SetTrigger(_triggers[random]);
            _last = random;
        }

        /// <summary> Gets the triggers on this actors animator controller </summary>
        private List<string> GetTriggers()
        {
            var triggers = new List<string>();

            var parameters = _animator.parameters;
            foreach (var parameter in parameters)
            {
                if (parameter.type == AnimatorControllerParameterType.Trigger)
                    triggers.Add(parameter.name);
            }

            // With no triggers, PlayRandomAnimation would index an empty list.
            if (triggers.Count == 0)
                Debug.LogError($"You have to add Trigger parameters to the Animator Controller if you want to use {nameof(RandomAnimationStarter)}");

            return triggers;
        }

        /// <summary>
        /// Keeps the range ordered in the inspector so max never falls below min.
        /// </summary>
        private void OnValidate()
        {
            if (_maximumTimeBetweenAnimations < _minimumTimeBetweenAnimations)
                _maximumTimeBetweenAnimations = _minimumTimeBetweenAnimations;
        }
    }
}
