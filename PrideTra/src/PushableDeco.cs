/*
 * Lets the player knock over a decoration; each visual gets a PushableVisual that reports pointer
 * presses here. The first press clones the pressed visual and gives the clone a Rigidbody pushed
 * along the camera's view. It then hides the original and brings it back after five seconds,
 * destroying the clone.
 */
using UnityEngine;
using System.Collections;
using PrideTra.Helpers;

namespace PrideTra
{
    public class PushableDeco : MonoBehaviour
    {
        private const float TimeUntilReset = 5f;
        [SerializeField] private float _pushForce = 1f;
        [SerializeField] private GameObject[] _visuals;

        private bool HasBeenPushed => _pushedVisual != null;
        private GameObject _pushedVisual;

        void Awake()
        {
            foreach (var visual in _visuals)
            {
                var clickableVisual = visual.AddComponent<PushableVisual>();
                clickableVisual.SetParent(this);
            }
        }

        public void VisualClicked(Vector3 worldPos, GameObject sender)
        {
            if (!HasBeenPushed)
            {
                _pushedVisual = Instantiate(sender);
                _pushedVisual.transform.SetPositionAndRotation(sender.transform.position, sender.transform.rotation);
                // The clone must not react to presses itself, so only the copied PushableVisual is
                // removed from it.
                Destroy(_pushedVisual.GetComponent<PushableVisual>());

                var rb = _pushedVisual.AddComponent<Rigidbody>();
                var pushForce = (Camera.main.transform.forward.normalized * _pushForce);
                rb.AddForceAtPosition(pushForce, worldPos, ForceMode.Impulse);

                gameObject.SetActive(false);
                // Run through CoroutineRunner because this object was just deactivated and could
                // not run its own coroutine.
                CoroutineRunner.StartSceneRoutine(DoWaitToReset());
            }
        }

        private IEnumerator DoWaitToReset()
        {
            yield return new WaitForSeconds(TimeUntilReset);
            gameObject.SetActive(true);
            Destroy(_pushedVisual);
        }
    }
}
