/*
 * Sways a tree about its local z axis once a speed is chosen, but only while the main camera is
 * within 50 units. Each tree gets a random phase offset, so the trees do not move in step.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    public sealed class WindTree : MonoBehaviour
    {
        /// <summary>
        /// Distance in world units from the main camera within which the sway is updated.
        /// </summary>
        private const float _enabledDistance = 50.0f;
        private const float _sinSpeed = 10.0f;
        private const float _cosSpeed = 6.0f;

        [SerializeField]
        private float _maxRot = -10.0f;

        private bool _windEnabled = false;

        private float _offset;

        private Camera _mainCamera;

        private void Awake()
        {
            _windEnabled = false;
            _mainCamera = Camera.main;
            _offset = Random.value * 1000;
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void Update()
        {
            // Beyond that distance, the rotation stays wherever it last was rather than being
            // reset.
            if (_windEnabled && Vector3.Distance(transform.position, _mainCamera.transform.position) < _enabledDistance)
            {
                // Each term maps its wave from the range -1 to 1 onto 0 to 0.5, so their sum runs
                // from 0 to 1 and the angle from 0 to _maxRot. For example, with the default of
                // -10, a sum of 0.5 tilts the tree by -5 degrees.
                float sinValue = (Mathf.Sin((Time.time + _offset) * _sinSpeed) + 1.0f) / 4.0f;
                float cosValue = (Mathf.Cos((Time.time + _offset) * _cosSpeed) + 1.0f) / 4.0f;
                float value = sinValue + cosValue;
                transform.localRotation = Quaternion.Euler(Vector3.forward * value * _maxRot);
            }
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            _windEnabled = true;
        }
    }
}
