/*
 * Flies a balloon along a random wandering path for a set time, then announces that it stopped.
 * StartFloddering seeds a goal ahead of the balloon, enables the steering in FixedUpdate and
 * starts a timer coroutine. After _balloonLifeTime seconds the flag clears and
 * BalloonStoppedFlodderingMessage is broadcast with the Balloon component as sender. Movement is
 * in world space and bounces inside the rectangle given by the bound fields.
 */
using System.Collections;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public class FlodderBehaviour : MonoBehaviour
    {
        #region Fields

        [SerializeField] private float _velocity = 1f;
        [SerializeField] private float _wanderRadius = 1f;
        [SerializeField] private float _wanderDistance;
        [SerializeField] private float _wanderJitter;
        /// <summary>
        /// Fraction of the gap between the current heading and the goal direction closed each step:
        /// 1 turns straight at the goal, 0 never turns.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _turnTolerance = 1f;
        [SerializeField] private Vector3 _minimumBounds = Vector3.zero;
        [SerializeField] private Vector3 _maximumBounds = Vector3.zero;
        /// <summary>
        /// Seconds from StartFloddering until movement stops and the stop message is sent.
        /// </summary>
        [SerializeField] private float _balloonLifeTime = 2.5f;

        private Vector3 wanderGoal = Vector3.zero;

        private bool _isFloddering;

        #endregion

        #region Unity API

        private void FixedUpdate()
        {
            if (_isFloddering)
            {
                // Nudges the goal randomly in x and y by up to _wanderJitter each step.
                wanderGoal += new Vector3((Random.Range(-1f, 1f) * _wanderJitter), (Random.Range(-1f, 1f) * _wanderJitter), 0f);
                           
                Vector3 difference = wanderGoal - transform.position;                           
                // Projects the goal onto a circle of radius _wanderRadius around the balloon, so
                // jitter changes direction but not distance.
                wanderGoal = transform.position + difference.normalized * _wanderRadius;        
                                
                // Pushes that circle forward along the heading by _wanderDistance, which keeps the
                // goal mostly ahead and smooths turning.
                wanderGoal += transform.up * _wanderDistance;                           
                                
                difference = wanderGoal - transform.position;                           
                // With tolerance 0.5, the heading moves halfway from its current direction toward
                // the normalised goal direction.
                difference = (difference.normalized - transform.up) * _turnTolerance;          
                transform.up += difference;                           
                                
                // _velocity is distance per fixed step, not per second.
                Vector3 newPos = transform.position + transform.up * _velocity;           
                                
                // Leaving the box in x clamps the position and mirrors the heading's x, for
                // example up (0.6, 0.8) becomes (-0.6, 0.8); the y check below does the same for
                // y.
                if (newPos.x < _minimumBounds.x || newPos.x > _maximumBounds.x)         
                {                           
                                        
                    newPos.x = Mathf.Clamp(newPos.x, _minimumBounds.x, _maximumBounds.x);     
                                        
                    transform.up = new Vector3(-transform.up.x, transform.up.y, transform.up.z);
                }                           
                                
                if (newPos.y < _minimumBounds.y || newPos.y > _maximumBounds.y)         
                {                           
                                       
                    newPos.y = Mathf.Clamp(newPos.y, _minimumBounds.y, _maximumBounds.y);     
                                        
                    transform.up = new Vector3(transform.up.x, -transform.up.y, transform.up.z);
                }                           
                                
                transform.position = newPos;                                            
            }


        }

        #endregion

        #region Class Funtionality

        public void StartFloddering()
        {
            wanderGoal = transform.position + transform.up * _wanderRadius;
            _isFloddering = true;
            // Each call starts its own timer coroutine.
            StartCoroutine(DoStopFloddering());
        }

        private void StopFloddering()
        {
            _isFloddering = false;
            MessageSystem.BroadCastToOthers(new BalloonStoppedFlodderingMessage(), GetComponent<Balloon>());
        }

        public IEnumerator DoStopFloddering()
        {
            yield return new WaitForSeconds(_balloonLifeTime);
            StopFloddering();
        }
        #endregion
    }
}
