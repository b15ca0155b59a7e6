/*
 * Opens a chest lid once when a mouse is ready to party. Awake sets the lid to closed, and the
 * first MouseReadyToPartyMessage starts a coroutine that turns it to the open angle along an
 * animation curve. Messages are sent when opening starts and when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class TreasureChest : MonoBehaviour
    {
        private readonly Vector3 _lidClosedRotation = new Vector3(-89.5f, 0f, 180f);
        
        private readonly Vector3 _lidOpenRotation = new Vector3(44.898f, 0f, 180f);
        
        [SerializeField]
        private Transform _lid;

        [SerializeField]
        private float _animationLength = 1.0f;

        [SerializeField]
        private AnimationCurve _animationCurve;

        void Awake()
        {
            _lid.localRotation = Quaternion.Euler(_lidClosedRotation);

            MessageSystem.AddListener<MouseReadyToPartyMessage>(OnMiceArrivedAtChest, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<MouseReadyToPartyMessage>(OnMiceArrivedAtChest, null);
        }

        private void OnMiceArrivedAtChest(MouseReadyToPartyMessage message, object sender)
        {
            // Exact match with the closed pose. Once the lid has moved, later messages do not
            // restart the animation.
            if (_lid.localRotation == Quaternion.Euler(_lidClosedRotation))
            {
                StartCoroutine(DoOpenChest());
            }
        }

        private IEnumerator DoOpenChest()
        {
            MessageSystem.BroadCastToOthers(new ChestStartedOpeningMessage(), this);

            var timePassed = 0f;
            while (timePassed < _animationLength)
            {
                timePassed += Time.deltaTime;

                // The curve maps the elapsed fraction to a blend weight. With a 1-second length at
                // 30 fps, the fraction grows by about 0.033 per frame.
                var lerp = _animationCurve.Evaluate(timePassed / _animationLength);
                _lid.localRotation = Quaternion.Lerp(Quaternion.Euler(_lidClosedRotation), Quaternion.Euler(_lidOpenRotation), lerp);

                yield return null;
            }

            // Snaps to the exact open pose, because the last frame's fraction can pass 1 or the
            // curve may not end at 1.
            _lid.localRotation = Quaternion.Euler(_lidOpenRotation);
            MessageSystem.BroadCastToOthers(new ChestOpenedMessage(), this);
        }
    }
}
