/*
 * Scrolls terrain chunks left at a speed that every instance shares through the static Speed. Each
 * LateUpdate moves the chunk by Speed times the frame time and wraps it back by one chunk size.
 * ChangeSpeed either sets Speed at once or starts a single shared coroutine that eases it over the
 * transition time.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Helpers;

namespace PrideTra.Games
{
    public sealed class TerrainMover : MonoBehaviour
    {
        [SerializeField] private float _chunkSize = 25f;
        public static float Speed = 5f;

        private static Coroutine _changeSpeedRoutine;

        private Vector3 _currentPosition;

        void Awake()
        {
            _currentPosition = transform.position;
        }

        void LateUpdate()
        {
            _currentPosition.x -= Speed * Time.deltaTime;

            // Wraps by adding one chunk: with size 25 and x at -25.3, the chunk jumps to -0.3,
            // which keeps the loop seamless.
            if (_currentPosition.x <= -_chunkSize)
            {
                _currentPosition.x += _chunkSize;
            }

            transform.position = _currentPosition;
        }

        public static void ChangeSpeed(float desiredSpeed, float transitionTime = 0)
        {
            // Stops any running transition first, so two routines never write Speed at once.
            if (_changeSpeedRoutine != null)
            {
                CoroutineRunner.StopRoutine(_changeSpeedRoutine);
                _changeSpeedRoutine = null;
            }

            if (transitionTime == 0)
            {
                Speed = desiredSpeed;
            }
            else
            {
                _changeSpeedRoutine = CoroutineRunner.StartSceneRoutine(DoChangeSpeed(desiredSpeed, transitionTime));
            }
        }

        private static IEnumerator DoChangeSpeed(float desiredSpeed, float transitionTime)
        {
            float timePassed = 0;
            float startSpeed = Speed;
            
            while (timePassed < transitionTime)
            {
                timePassed += Time.deltaTime;
                float lerpValue = timePassed/transitionTime;

                Speed = Mathf.Lerp(startSpeed, desiredSpeed, lerpValue);
                yield return null;
            }

            // Sets the exact target at the end, since the last lerp step can pass 1 or stop short
            // of it.
            Speed = desiredSpeed;
        }
    }
}
