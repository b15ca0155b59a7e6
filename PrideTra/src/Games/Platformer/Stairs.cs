/*
 * A flight of steps the bear jumps up. Awake builds JumpSequence from the serialized steps
 * followed by the top, and this sequence is the path handed to the bear. Landing on any entry
 * broadcasts BearLandedOnStairsMessage. Landing on the top also broadcasts
 * ReachedTopOfStairsMessage, which Tower uses with FloorLevel.
 */
using DG.Tweening;
using PrideTra.Messages;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    [RequireComponent(typeof(Animator))]
    public class Stairs : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _steps;
        [SerializeField]
        private Transform _top;

        private Animator _animator;

        public List<Transform> JumpSequence { get; private set; }
        public Transform Top
        {
            get
            {
                return _top;
            }
        }

        public int FloorLevel { get; private set; }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            MessageSystem.AddListener<BearJumpedOnTransformMessage>(OnBeerJumpedOnTransform);

            JumpSequence = _steps.ToList();
            // Appended last so the jump ends on the top; this also makes a top landing count as a
            // stair landing.
            JumpSequence.Add(_top);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<BearJumpedOnTransformMessage>(OnBeerJumpedOnTransform);
        }

        public void Open()
        {
            MessageSystem.BroadCastToOthers(new StairsFoldOpenMessage(), this);
            _animator.SetTrigger("foldopen");
        }

        public void SetFloorLevel(int floorLevel)
        {
            FloorLevel = floorLevel;
        }

        private void OnBeerJumpedOnTransform(BearJumpedOnTransformMessage message, object sender)
        {
            // Every Stairs instance hears every landing; Contains limits the response to this
            // flight.
            if (JumpSequence.Contains(message.JumpedOnTransform))
            {
                MessageSystem.BroadCastToOthers(new BearLandedOnStairsMessage(), this);
            }

            if (message.JumpedOnTransform == _top)
            {
                MessageSystem.BroadCastToOthers(new ReachedTopOfStairsMessage(this), this);
            }
        }
    }
}
