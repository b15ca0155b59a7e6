/*
 * Keeps the character hidden at zero scale until the village machine is found, then pops it up to
 * its original scale along the popup curve. Going back to the themes shrinks it to zero again.
 * Both animations run over _popupTime in scaled time.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Messages;
using PrideTra.Timeline;
using UnityEngine;

namespace PrideTra
{
    public sealed class VillageCharacter : MonoBehaviour
    {
        [SerializeField] private float _popupTime = 1;
        [SerializeField] private AdditiveTransformation _popupCurve;

        private Vector3 _initialScale;

        private void Awake()
        {
            // Stores the scene scale before zeroing it, because both animations scale from this
            // value.
            _initialScale = transform.localScale;
            transform.localScale = Vector3.zero;
            MessageSystem.AddListener<VillageMachineFoundMessage>(OnVillageStateEntered);
            MessageSystem.AddListener<GoBackToThemesMessage>(OnVillageStateExited);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<VillageMachineFoundMessage>(OnVillageStateEntered);
            MessageSystem.RemoveListener<GoBackToThemesMessage>(OnVillageStateExited);
        }

        void OnVillageStateEntered(VillageMachineFoundMessage message, object sender)
        {
            StartCoroutine(DoAppear());
        }

        IEnumerator DoAppear()
        {
            var timePassed = 0f;
            while (timePassed < _popupTime)
            {   
                timePassed += Time.deltaTime;
                // Example: with _popupTime 1 and a 0.25 s frame, the first step evaluates the
                // curve at 0.25. The last step may pass 1, after which the exact initial scale is
                // set.
                var fraction = timePassed/ _popupTime;
                transform.localScale = _initialScale * _popupCurve.Evaluate(fraction);
                yield return null;
            }

            transform.localScale = _initialScale;
        }

        void OnVillageStateExited(GoBackToThemesMessage message, object sender)
        {
            StartCoroutine(DoHide());
        }

        IEnumerator DoHide()
        {
            var timePassed = 0f;
            while (timePassed < _popupTime)
            {
                timePassed += Time.deltaTime;
                // Evaluates the curve from 1 back toward 0, the reverse of DoAppear.
                var fraction = 1- timePassed / _popupTime;
                transform.localScale = _initialScale * _popupCurve.Evaluate(fraction);
                yield return null;
            }
            transform.localScale = Vector3.zero;
        }
    }
}
