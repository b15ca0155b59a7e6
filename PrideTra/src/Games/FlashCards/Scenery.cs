/*
 * Enables the scenery that belongs to the chosen speed. Start hides the slow end, the fast end and
 * the slow map extension. The speed-chosen message then shows the slow end and map extension for
 * SLOW, or the fast end for FAST.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    public sealed class Scenery : MonoBehaviour
    {
        [SerializeField]
        private GameObject _slowEndPrefab = null;

        [SerializeField]
        private GameObject _fastEndPrefab = null;

        [SerializeField]
        private GameObject _slowMapExtensionPrefab = null;

        private void Awake()
        {
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void Start()
        {
            _slowEndPrefab.SetActive(false);
            _fastEndPrefab.SetActive(false);
            _slowMapExtensionPrefab.SetActive(false);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            // Each object is set explicitly from the speed, so a speed that is neither SLOW nor
            // FAST leaves all three hidden.
            _slowEndPrefab.SetActive(message.SpeedName == SpeedName.SLOW);
            _slowMapExtensionPrefab.SetActive(message.SpeedName == SpeedName.SLOW);
            _fastEndPrefab.SetActive(message.SpeedName == SpeedName.FAST);
        }
    }
}
