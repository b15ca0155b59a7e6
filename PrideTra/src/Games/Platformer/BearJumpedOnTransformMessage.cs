/*
 * Message carrying the transform a bear landed on and that bear. Platform and Stairs compare
 * JumpedOnTransform by reference against their own targets.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class BearJumpedOnTransformMessage : IMessage
    {
        public Transform JumpedOnTransform { get; private set; }
        public Bear Bear { get; private set; }

        public BearJumpedOnTransformMessage(Transform jumpedOnTransform, Bear bear)
        {
            JumpedOnTransform = jumpedOnTransform;
            Bear = bear;
        }
    }
}
