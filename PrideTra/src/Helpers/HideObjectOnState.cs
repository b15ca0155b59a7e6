using UnityEngine;

namespace PrideTra.Helpers
{
    /// <summary>
    /// Hides a named object under the Animator while this state runs and shows it again on exit.
    /// </summary>
    public class HideObjectOnState : StateMachineBehaviour
    {
        public string nameObject;

        /// <summary>
        /// Looked up again on each state entry. Stays null if the lookup failed, and every callback
        /// then does nothing.
        /// </summary>
        private UnityEngine.GameObject _gameObject;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _gameObject = GetGameObject(animator);
            if (_gameObject != null)
            {
                _gameObject.SetActive(false);
            }
            }

        // OnStateUpdate is called right after Animator.OnAnimatorMove()
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Hides the object again on any frame where it became active while the state runs.
            if (_gameObject != null && _gameObject.activeSelf) _gameObject.gameObject.SetActive(false);
        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_gameObject != null)
            {
                // Always activates on exit, even if the object was inactive before the state was
                // entered.
                _gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Tries a path lookup first, then a depth-first name search that also matches the
        /// animator's own object.
        /// </summary>
        private GameObject GetGameObject(Animator animator)
        {
            var child = animator.transform.Find(nameObject);
            if(child == null)
                child = animator.gameObject.transform.FindChildRecursively(nameObject);
            if (child == null)
            {
                Debug.LogErrorFormat("No object found with the name {0} on {1}", nameObject, animator.gameObject.name);
                return null;
            }
            return child.gameObject;
        }
    }
}
