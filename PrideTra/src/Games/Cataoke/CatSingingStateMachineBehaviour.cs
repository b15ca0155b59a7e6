using UnityEngine;

namespace PrideTra.Games.Cataoke
{
    /// <summary>Sends a message to the gameObject it controls what to do when it starts and ends playing.</summary>
    public class CatSingingStateMachineBehaviour : StateMachineBehaviour
    {
        /// <inheritdoc />
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, animatorStateInfo, layerIndex);
            // DontRequireReceiver lets objects without the handler use this behaviour without
            // error.
            animator.gameObject.SendMessage("OnSingingStateEnteredAnimatorEvent", SendMessageOptions.DontRequireReceiver);
                
        }

        /// <inheritdoc />
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Names must match the receiving method exactly, since SendMessage resolves them at
            // run time.
            animator.gameObject.SendMessage("OnSingingStateExitAnimatorEvent", SendMessageOptions.DontRequireReceiver);
        }
    }
}
