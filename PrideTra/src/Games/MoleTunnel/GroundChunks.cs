/*
 * Scrolls two ground chunks leftward in turn, so each exercise is dug into fresh ground. Every
 * ExerciseStartedMessage switches to the other chunk, resets it with the new exercise and places
 * it at x equal to the previous chunk's size. Update then moves both chunks left until the new one
 * reaches x = 0, broadcasting how far the ground moved each frame.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public sealed class GroundChunks : MonoBehaviour
    {
        [SerializeField] GroundChunk[] _chunks;
        [SerializeField] float _digSpeed = 1;

        int _activeChunkIndex = 0;

        private GroundChunk ActiveChunk { get { return _chunks[_activeChunkIndex]; } }
        /// <summary>
        /// The index arithmetic assumes exactly two chunks, which OnValidate checks in the editor.
        /// </summary>
        private GroundChunk OtherChunk { get { return _chunks[(_activeChunkIndex + 1) % 2]; } }

        void OnValidate()
        {
            if (_chunks.Length != 2)
            {
                Debug.LogError("GroundChunks component should have 2 chunks referenced", this);
            }
        }

        void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
        }

        void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _activeChunkIndex = (_activeChunkIndex + 1) % 2;

            ActiveChunk.Reset(message.Exercise);
            ActiveChunk.transform.position = Vector3.right * OtherChunk.Size;
        }

        void Update()
        {
            if (ActiveChunk.transform.position.x > 0)
            {
                var translation = Time.deltaTime * _digSpeed;

                // Clamping the last step lands the chunk on exactly 0, so movement stops and
                // DiggingCompletedMessage is sent once; for example, at x = 0.3 with a step of 0.5
                // the step becomes 0.3.
                if (translation >= ActiveChunk.transform.position.x)
                {
                    translation = ActiveChunk.transform.position.x;
                    MessageSystem.BroadCastToOthers<DiggingCompletedMessage>(new DiggingCompletedMessage(), this);
                }

                ActiveChunk.transform.position = ActiveChunk.transform.position + Vector3.left * translation;
                OtherChunk.transform.position = OtherChunk.transform.position + Vector3.left * translation;

                MessageSystem.BroadCastToOthers<GroundMovedMessage>(new GroundMovedMessage(translation), this);
            }
        }
    }
}
