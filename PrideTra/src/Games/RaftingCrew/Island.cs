/*
 * Carries an island in from the right as the raft approaches, then drives the end sequence. A
 * coroutine started in Awake moves the island left each frame by the terrain speed until it
 * reaches the destination x. It then snaps into place, calls TerrainMover.ChangeSpeed with zeros
 * and broadcasts the landing point. After that, each mouse that reaches the island is sent to the
 * next end position in the list. Opening the chest plays the particle effect and announces the end
 * of the sequence 2.4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class Island : MonoBehaviour
    {
        [SerializeField] private Transform _landPosition;
        [SerializeField] private float _destinationX = 8.91f;
        [SerializeField] private List<Transform> _endAnimationPositions;
        [SerializeField] private ParticleSystem _cheeseSystem;

        /// <summary>
        /// Index of the next unused entry in _endAnimationPositions; each arriving mouse uses one,
        /// so the list needs at least as many entries as mice that arrive.
        /// </summary>
        private int _nextFreeEndPosition = 0;
        
        void Awake()
        {
            StartCoroutine(DoMove());
            MessageSystem.AddListener<MouseArrivedOnIslandMessage>(OnMouseArrivedOnIsland, null);
            MessageSystem.AddListener<ChestOpenedMessage>(OnChestOpened, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<MouseArrivedOnIslandMessage>(OnMouseArrivedOnIsland, null);
            MessageSystem.RemoveListener<ChestOpenedMessage>(OnChestOpened, null);
        }

        private IEnumerator DoMove()
        {
            // Moves by speed times frame time, so the last frame can pass the destination; the
            // snap after the loop puts the island exactly on _destinationX.
            while (transform.position.x > _destinationX)
            {
                transform.position -= Vector3.right * TerrainMover.Speed * Time.deltaTime;
                yield return null;
            }

            transform.position = new Vector3(_destinationX, transform.position.y, transform.position.z);
            TerrainMover.ChangeSpeed(0, 0);
            // Sent only after the snap, so listeners receive the final world position of the
            // landing point.
            MessageSystem.BroadCastToOthers<BoatHitsIslandMessage>(new BoatHitsIslandMessage(_landPosition.position), this);
        }

        private void OnMouseArrivedOnIsland(MouseArrivedOnIslandMessage message, object sender)
        {
            message.Mouse.GoToEndPosition(_endAnimationPositions[_nextFreeEndPosition].position);
            _nextFreeEndPosition++;
        }

        private void OnChestOpened(ChestOpenedMessage message, object sender)
        {
            _cheeseSystem.Play();
            // The end-of-sequence message waits 2.4 seconds, which gives the cheese particles time
            // to play first.
            StartCoroutine(DoDelayedBroadcast(2.4f));
        }

        private IEnumerator DoDelayedBroadcast(float delay)
        {
            yield return new WaitForSeconds(delay);
            MessageSystem.BroadCastToOthers<EndSequenceEndedMessage>(new EndSequenceEndedMessage(), this);
        }
    }
}
