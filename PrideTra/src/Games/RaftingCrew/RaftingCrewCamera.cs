/*
 * Slides the camera sideways toward a drop zone while a mouse is over it, and back to its starting
 * x otherwise, driven by messages. Awake records the resting x and subscribes to the messages.
 * LateUpdate then steps x at a fixed speed toward the current target and clamps it so it never
 * overshoots. The pan is ignored while a story is being read and cancelled when the exercise
 * completes. The component removes itself when the boat hits the island.
 */
using PrideTra.Messages;
using UnityEngine;
namespace PrideTra.Games.RaftingCrew
{
    public sealed class RaftingCrewCamera : MonoBehaviour
    {
        /// <summary>
        /// Distance in world units that the camera moves left of its resting x when looking at the
        /// drop zone.
        /// </summary>
        [SerializeField]private float _dropZonePan = 2f;

        [SerializeField]
        private float _cameraSpeed = 2f;

        private bool _lookAtDropZone;

        /// <summary>
        /// Resting x captured in Awake. Both pan targets are derived from it.
        /// </summary>
        private float _baseX;

        void Awake()
        {
            _baseX = transform.position.x;

            MessageSystem.AddListener<MouseArrivedInDropZoneMessage>(OnMouseArrivedinDropZone, null);
            MessageSystem.AddListener<MouseLeftDropZoneMessage>(OnMouseLeftDropZone, null);

            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
            MessageSystem.AddListener<BoatHitsIslandMessage>(OnBoatHitsIsland, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<MouseArrivedInDropZoneMessage>(OnMouseArrivedinDropZone, null);
            MessageSystem.RemoveListener<MouseLeftDropZoneMessage>(OnMouseLeftDropZone, null);

            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
            MessageSystem.RemoveListener<BoatHitsIslandMessage>(OnBoatHitsIsland, null);
        }

        void LateUpdate()
        {
            var newPosition = transform.position;

            if (_lookAtDropZone)
            {
                // Example: a base x of 10 and a pan of 2 give a target of 8. At speed 2 and 60 fps
                // the camera moves about 0.033 per frame and reaches 8 after about one second.
                var targetX = _baseX - _dropZonePan;
                
                if (newPosition.x > targetX)
                {
                    newPosition.x -= _cameraSpeed * Time.deltaTime;
                }

                // Clamping after the step keeps a large deltaTime from carrying the camera past
                // the target.
                if (newPosition.x < targetX)
                {
                    newPosition.x = targetX;
                }
            }
            else
            {
                var targetX = _baseX;

                if (newPosition.x < targetX)
                {
                    newPosition.x += _cameraSpeed * Time.deltaTime;
                }

                if (newPosition.x > targetX)
                {
                    newPosition.x = targetX;
                }
            }

            transform.position = newPosition;
        }
        
        private void OnMouseArrivedinDropZone(MouseArrivedInDropZoneMessage message, object sender)
        {
            // Entering the zone while a story is being read leaves the flag unchanged, so the
            // camera stays put.
            if (RaftingCrewController.GameState != RaftingCrewState.ReadingStory)
            {
                _lookAtDropZone = true;
            }
        }

        private void OnMouseLeftDropZone(MouseLeftDropZoneMessage message, object sender)
        {
            _lookAtDropZone = false;
        }

        void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            _lookAtDropZone = false;
        }

        void OnBoatHitsIsland(BoatHitsIslandMessage message, object sender)
        {
            // Destroys only this component, not the GameObject. LateUpdate stops and OnDestroy
            // unsubscribes, so the camera stays wherever it was at that moment.
            Destroy(this);
        }
    }
}
