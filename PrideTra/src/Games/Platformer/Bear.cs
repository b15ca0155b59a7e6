/*
 * Moves the bear through one or more jump targets in a coroutine, with a ballistic height curve
 * and an eased horizontal path. DoJumpSequence drives each hop: it unparents the bear, triggers
 * the jump animation, broadcasts a start message and runs DoJump. It then reparents the bear onto
 * the target and waits until the landing animation event clears _isJumping. After the last target
 * the bear is unparented unless asked to stay, and the completion callback runs. Awake hides the
 * bear, so it must be activated elsewhere before a jump coroutine can start.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Messages;
using System.Collections.Generic;
using System;

namespace PrideTra.Games.Platformer
{
    [RequireComponent(typeof(Animator))]
    public class Bear : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Apex height per unit of horizontal distance: targets 4 units apart at 0.35 give an apex
        /// 1.4 above the start, unless the height-difference rule below gives more.
        /// </summary>
        [SerializeField] private float DistanceToHeightRatio = 0.35f;
        [SerializeField] private float MinimumHeightAbovePoint = 0.25f;
        [SerializeField] private float Gravity = 9.81f;
        [SerializeField] private AnimationCurve JumpDistanceCurve = AnimationCurve.Linear(0, 0, 1, 1);

        // Animation and other animation related variables
        private Animator _animator;
        /// <summary>
        /// Set only by PlayJumpAnimation and cleared only by OnLandedAnimEvent. If that event never
        /// runs, DoJumpSequence stays in its wait loop after the first hop.
        /// </summary>
        private bool _isJumping;

        #endregion Variables

        #region Unity overrides

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            gameObject.SetActive(false);
        }

        #endregion Unity overrides

        #region Public API
        
        /// <summary>
        /// Wraps the single target in a list so both overloads share DoJumpSequence.
        /// </summary>
        public void Jump(Transform target, bool parentToLastPoint=false, Action jumpCompleted=null)
        {
            List<Transform> jumpTargets = new List<Transform>();
            jumpTargets.Add(target);

            Jump(jumpTargets, parentToLastPoint, jumpCompleted);
        }

        /// <summary>
        /// Returns at once; the end of the whole chain is reported only through jumpCompleted.
        /// </summary>
        public void Jump(List<Transform> jumpTargets, bool parentToLastPoint=false, Action jumpCompleted=null)
        {
            StartCoroutine(DoJumpSequence(jumpTargets, parentToLastPoint, jumpCompleted));
        }

        private IEnumerator DoJumpSequence(List<Transform> jumpTargets, bool parentToLastPoint, Action jumpCompleted)
        {
            foreach (Transform jumpTarget in jumpTargets)
            {
                // worldPositionStays keeps the world position, and without a parent nothing else
                // moves the bear during the flight.
                transform.SetParent(null, true);

                PlayJumpAnimation();

                MessageSystem.BroadCastToOthers(new BearJumpStartMessage(), this);

                yield return DoJump(jumpTarget);

                // The land trigger fires right after the flight. The wait below holds the next hop
                // until the landing animation clears _isJumping.
                PlayLandAnimation();

                // As a child of the target, the bear follows the target if it moves after landing.
                transform.SetParent(jumpTarget, true);

                MessageSystem.BroadCastToOthers(new BearJumpedOnTransformMessage(jumpTarget, this), this);

                // Wait as we jump to the next point
                while (_isJumping)
                {
                    yield return null;
                }
            }

            // With parentToLastPoint the bear stays a child of the final target.
            if(!parentToLastPoint)
            {
                transform.SetParent(null, true);
            }

            jumpCompleted?.Invoke();
        }

        private IEnumerator DoJump(Transform jumpTarget)
        {
            # region jumpmath

            Vector3 startPosition = transform.position;
            Vector3 endPosition = jumpTarget.position;
            Vector3 jumpDirection = endPosition - startPosition;
            Vector3 jumpDirectionXZOnly = jumpDirection;
            jumpDirectionXZOnly.y = 0;

            float startHeight = startPosition.y;
            float endHeight = endPosition.y;
            float jumpDistance = jumpDirectionXZOnly.magnitude;
            float heightDifference = Mathf.Abs(endPosition.y - startPosition.y);
            // World-space apex: the larger of distance times ratio and height difference plus
            // margin, added to the start height. For a start at y 0, an end at y 1 and 2 units
            // apart: max(0.7, 1.25) = 1.25, so the apex is at y 1.25. The margin sits on the
            // absolute difference, so the apex clears both ends.
            float jumpHeight = Mathf.Max(jumpDistance * DistanceToHeightRatio, heightDifference + MinimumHeightAbovePoint) + startHeight;

            // Do math to calculate jump velocity from unity standpoint:
            float jumpHeightFromStart = jumpHeight - startHeight;
            float jumpHeightFromEnd = jumpHeight - endHeight;

            // Formula for v exit velocity: 
            // h = v*t - g*t*t / 2
            // v: Original velocity
            // t: time 0 -> apex 
            // g: gravity
            // h: height
            
            float startJumpVelocity = Mathf.Sqrt(2.0f * Gravity * jumpHeightFromStart);
            // v = sqrt(2gh) just reaches the apex, and timeUp and timeDown are free-fall times
            // over the rise and the drop. With g 9.81, 1.25 up and 0.25 down: timeUp ≈ 0.505 s,
            // timeDown ≈ 0.226 s, total ≈ 0.73 s.
            float timeUp = Mathf.Sqrt(2 * jumpHeightFromStart / Gravity);
            float timeDown = Mathf.Sqrt(2 * jumpHeightFromEnd / Gravity);
            float totalTime = timeUp + timeDown;

            float time = 0f;
            bool falling = false;

            #endregion

            while (time < totalTime)
            {
                // Height comes only from the parabola, which returns to endHeight at totalTime
                // because it falls from the apex for timeDown.
                float heightFunction = startJumpVelocity * time + -Gravity * time * time / 2 + startHeight;
                float timeRatio = time / totalTime;

                // The curve remaps the 0..1 time ratio for horizontal progress only. The y from
                // Lerp is overwritten, and the flight time stays the same.
                Vector3 nextStep = Vector3.Lerp(startPosition, endPosition, JumpDistanceCurve.Evaluate(timeRatio));
                nextStep.y = heightFunction;

                transform.position = nextStep;

                // Time advances after the position is set, so the last frame stops short of the
                // target; the snap after the loop closes that gap.
                time += Time.deltaTime;

                // Animation logic:
                if (!falling)
                {
                    // The fall trigger fires once, on the first frame whose time passes the apex
                    // time.
                    if (time >= timeUp)
                    {
                        PlayFallAnimation();
                        falling = true;
                    }
                }
                
                yield return null;
            }

            // Snaps to the exact target position and takes its rotation.
            transform.position = endPosition;
            transform.rotation = jumpTarget.rotation;
        }

        #endregion Public API

        #region Animation Handling

        public void PlayJumpAnimation()
        {
            _isJumping = true;
            _animator.SetTrigger("jump");
        }

        public void PlayFallAnimation()
        {
            _animator.SetTrigger("fall");
        }

        public void PlayLandAnimation()
        {
            _animator.SetTrigger("land");
        }

        #endregion Animation Handling

        #region Other
        public void Rotate()
        {
            // Half a turn about the bear's own up axis, since Rotate uses local space by default.
            transform.Rotate(Vector3.up * 180f);
        }

        #endregion Other

        #region Animation Event Handlers

        /// <summary>
        /// Clears the flag that DoJumpSequence polls between hops.
        /// </summary>
        public void OnLandedAnimEvent()
        {
            _isJumping = false;
        }

        #endregion Animation Event Handlers
    }
}
