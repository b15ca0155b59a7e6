/*
 * Drives a mole character during the flash-card exercises. When the exercise-start transition
 * message arrives, it attaches itself to the dolly cart's transform and records its local position
 * there as a base. It then starts two endless coroutines: one fires a random animation trigger
 * every four to six seconds, and the other drifts the mole forward and back along local z around
 * that base. When all exercises are completed, it detaches, stops both coroutines through the
 * handles stored by the start handler, and fires the end-sequence trigger.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(Animator))]
    public sealed class Mole : MonoBehaviour
    {
        [SerializeField]
        private CinemachineDollyCart _dolly;

        /// <summary>
        /// Trigger hashes are computed once, so SetTrigger uses an id instead of looking up a
        /// string on each call.
        /// </summary>
        private static readonly int _randomAnimHash = Animator.StringToHash("RandomAnim");
        private static readonly int _endSequenceHash = Animator.StringToHash("EndSequence");

        private Animator _animator;
        /// <summary>
        /// Range, in seconds, of the random delay between two random-animation triggers.
        /// </summary>
        private const float _minimumTimeBetweenAnimations = 4.0f;
        private const float _maximumTimeBetweenAnimations = 6.0f;

        private Coroutine _randomAnimRoutine;

        /// <summary>
        /// Drift targets lie within one local unit either side of the base offset along z. A new
        /// target is picked every 2 to 6 seconds and approached at 0.5 units per second.
        /// </summary>
        private static readonly float _minimumStray = -1.0f;
        private static readonly float _maximumStray = 1.0f;
        private const float _minimumTimeBetweenStrayTargets = 2.0f;
        private const float _maximumTimeBetweenStrayTargets = 6.0f;
        private static readonly float _straySpeed = 0.5f;

        private Coroutine _strayRoutine;

        private Vector3 _basePositionOffset;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            // Listeners are added in Awake and removed in OnDestroy, so a destroyed mole no longer
            // receives these messages.
            Messages.MessageSystem.AddListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
            Messages.MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExerciseCompleted);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
            Messages.MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExerciseCompleted);
        }

        private void OnExerciseStartTransitionCompleted(ExerciseStartTransitionCompletedMessage message, object sender)
        {
            _randomAnimRoutine = StartCoroutine(DoRandomAnim());
            transform.SetParent(_dolly.transform);
            // The base is read after reparenting, so it is a position relative to the dolly, and
            // the drift rides along with the cart's motion.
            _basePositionOffset = transform.localPosition;
            _strayRoutine = StartCoroutine(DoChase());
        }

        private IEnumerator DoChase()
        {
            float time = 0.0f;
            
            while(true)
            {
                // Example: a stray of 0.4 with a base z of 2 gives a target z of 2.4. The mole
                // moves toward it for the chosen 2 to 6 seconds, whether or not it arrives, and
                // then a new target is picked.
                float stray = Random.Range(_minimumStray, _maximumStray);
                Vector3 target = _basePositionOffset + Vector3.forward * stray;
                float timeUntillNextStray = Random.Range(_minimumTimeBetweenStrayTargets, _maximumTimeBetweenStrayTargets);
                time = 0.0f;
                while(time < timeUntillNextStray)
                {
                    time += Time.deltaTime;

                    if(transform.localPosition != target)
                    {
                        // Only the direction toward the target is used, so each frame moves a
                        // fixed 0.5 × deltaTime whatever the distance. Local x and y are never
                        // changed.
                        float sign = Mathf.Sign(target.z - transform.localPosition.z);
                        transform.localPosition += Vector3.forward * sign * _straySpeed * Time.deltaTime;
                    }

                    // Yielding null resumes on the next frame, so time adds up actual frame
                    // deltas.
                    yield return null;
                }
            }
        }

        private IEnumerator DoRandomAnim()
        {
            while(true)
            {
                float timeUntillNextAnim = Random.Range(_minimumTimeBetweenAnimations, _maximumTimeBetweenAnimations);
                yield return new WaitForSeconds(timeUntillNextAnim);
                _animator.SetTrigger(_randomAnimHash);
            }
        }

        private void OnAllExerciseCompleted(AllExercisesCompletedMessage message, object sender)
        {
            // Detaching with the default SetParent keeps the current world position, so the
            // end-sequence animation starts from where the mole stands, free of the cart.
            transform.SetParent(null);
            StopCoroutine(_randomAnimRoutine);
            StopCoroutine(_strayRoutine);
            _animator.SetTrigger(_endSequenceHash);
        }
    }
}
