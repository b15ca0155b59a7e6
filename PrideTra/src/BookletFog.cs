/*
 * Moves the scene's fog end distance between a default and an active value. It is set to the
 * default on wake, pulled in when a subject is selected and pushed back out when the back button
 * is clicked. Each change runs as a coroutine stepping fadeSpeed units per second, and a new fade
 * first stops the previous one so only one runs at a time. The back-button listener is registered
 * only while a subject is open.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra
{
    public class BookletFog : MonoBehaviour
    {
        [SerializeField]
        private float defaultEnd = 300;
        [SerializeField]
        private float activeEnd;
        [SerializeField]
        private float fadeSpeed = 2;

        /// <summary>
        /// The running fade, or null when none is active.
        /// </summary>
        private Coroutine _fader;

        void Awake()
        {
            RenderSettings.fogEndDistance = defaultEnd;

            MessageSystem.AddListener<SubjectSelectedMessage>(OnSubjectSelected);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<SubjectSelectedMessage>(OnSubjectSelected);
            // Also removed here in case the object is destroyed while a subject is open.
            MessageSystem.RemoveListener<BackButtonClickedMessage>(OnSubjectExit);
        }

        private void OnSubjectSelected(SubjectSelectedMessage message, object sender)
        {
            ClearCoroutine();
            _fader = StartCoroutine(DoFadeIn());

            MessageSystem.AddListener<BackButtonClickedMessage>(OnSubjectExit);
        }

        private void OnSubjectExit(BackButtonClickedMessage message, object sender)
        {
            ClearCoroutine();
            _fader = StartCoroutine(DoFadeOut());

            MessageSystem.RemoveListener<BackButtonClickedMessage>(OnSubjectExit);
        }

        private IEnumerator DoFadeIn()
        {
            // Example: fading from the default 300 to an activeEnd of 100 at fadeSpeed 2 takes 100
            // seconds. The last step can overshoot, so the value is snapped afterwards.
            while (RenderSettings.fogEndDistance > activeEnd)
            {
                RenderSettings.fogEndDistance -= fadeSpeed * Time.deltaTime;
                yield return null;
            }

            RenderSettings.fogEndDistance = activeEnd;
            ClearCoroutine();
        }

        private IEnumerator DoFadeOut()
        {
            while (RenderSettings.fogEndDistance < defaultEnd)
            {
                RenderSettings.fogEndDistance += fadeSpeed * Time.deltaTime;
                yield return null;
            }

            RenderSettings.fogEndDistance = defaultEnd;
            ClearCoroutine();
        }

        private void ClearCoroutine()
        {
            if (_fader != null)
            {
                StopCoroutine(_fader);
                _fader = null;
            }
        }
    }
}
