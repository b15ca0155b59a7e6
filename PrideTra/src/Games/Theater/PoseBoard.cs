using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideTra.Messages;
using PrideTra.Helpers;
using DG.Tweening;

namespace PrideTra.Games.Theater
{
    /// <summary>
    /// Board showing one pose; the pose must be set before the board rises, because the texture is
    /// applied when the rise starts.
    /// </summary>
    public sealed class PoseBoard : TheaterBoard
    {
        /// <summary>
        /// Set the pose for this character. AudioClips from the pose
        /// data can be used to play the name and bio if set.
        /// </summary>
        /// <param name="pose">
        /// PoseData object
        /// </param>
        public void SetPose(PoseData pose)
        {
            _pose = pose;
        }

        protected override void OnShowRiseStarted()
        {
            base.OnShowRiseStarted();

            // The child image is looked up each rise rather than cached in Awake.
            _image = this.SafeGetChildComponent<RawImage>(false);
            _image.texture = _pose.Image;
        }

        protected override void OnClick()
        {
            // Sent to all listeners, so the controller hears it and redraws selection.
            MessageSystem.BroadCastToAll(new PoseSelectedMessage(_pose), this);
        }

        private PoseData _pose;    
        private RawImage _image;
    }
}
