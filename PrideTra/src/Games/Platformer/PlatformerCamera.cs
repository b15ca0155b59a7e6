/*
 * Camera rig that climbs the tower with the bear. After StartListening activates the child camera,
 * each ReachedBottomOfStairsMessage turns the rig a further 90 degrees around Y and raises it by
 * yStep. Both changes are tweened over animationTime seconds.
 */
using DG.Tweening;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class PlatformerCamera : MonoBehaviour
    {
        [SerializeField]
        private float yStep = 1.5f;
        [SerializeField]
        private float animationTime = 1f;

        /// <summary>
        /// Target rotation and position build up from the transform's values at Awake. Each tween
        /// therefore aims at an absolute goal and does not depend on where an interrupted tween
        /// stopped.
        /// </summary>
        private Vector3 _currentRotation;
        private Vector3 _rotateVector;

        private Vector3 _currentPosition;
        private Vector3 _moveVector;

        private Camera _camera;

        private void Awake()
        {
            _currentPosition = transform.position;
            _currentRotation = transform.rotation.eulerAngles;

            _rotateVector = Vector3.up * 90;
            _moveVector = Vector3.up * yStep;

            _camera = GetComponentInChildren<Camera>(true);
            // The camera stays hidden, and the rig ignores stairs, until StartListening is called.
            _camera.gameObject.SetActive(false);
        }

        public void StartListening()
        {
            _camera.gameObject.SetActive(true);
            MessageSystem.AddListener<ReachedBottomOfStairsMessage>(OnBottomOfStairsReached);
        }

        private void OnBottomOfStairsReached(ReachedBottomOfStairsMessage message, object sender)
        {
            _currentRotation += _rotateVector;
            _currentPosition += _moveVector;

            transform.DORotate(_currentRotation, animationTime).SetEase(Ease.InOutSine);
            transform.DOMove(_currentPosition, animationTime).SetEase(Ease.InOutSine);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ReachedBottomOfStairsMessage>(OnBottomOfStairsReached);
        }
    }
}
