/*
 * Serializable entry for one aspect ratio. The ratio is stored as width and height, the rotation
 * as Euler angles in degrees, and the scale defaults to one.
 */
using System;
using UnityEngine;

namespace PrideTra
{
    [Serializable]
    public sealed class AspectRatioAdaptingCameraSettings
    {
        [SerializeField]
        private Vector2 _aspect = Vector2.zero;

        [SerializeField]
        private Vector3 _position = Vector3.zero;

        [SerializeField]
        private Vector3 _rotation = Vector3.zero;

        [SerializeField]
        private Vector3 _scale = Vector3.one;

        /// <summary>
        /// Width divided by height, so (16, 9) gives about 1.778.
        /// </summary>
        public float AspectRatio => _aspect.x / _aspect.y;
        public Vector3 Position => _position;
        public Quaternion Rotation => Quaternion.Euler(_rotation);
        public Vector3 Scale => _scale;
    }
}
