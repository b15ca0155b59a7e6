using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// Plays an Animation at a specified random offset
    /// </summary>
    public sealed class RandomAnimationOffset : StateMachineBehaviour
    {
        private bool _offsetted = false;

        /// <summary> Sets the starting offset for the character </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Play with an offset re-enters the state and fires OnStateEnter again. The flag skips
            // that second call so the offset is not rerolled endlessly.
            if (!_offsetted)
            {
                animator.Play(stateInfo.fullPathHash, layerIndex, Random.Range(0f, 1f));
                _offsetted = true;
            }
            else
                _offsetted = false;
        }
    }
}
