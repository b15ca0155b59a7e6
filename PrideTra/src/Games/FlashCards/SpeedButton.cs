/*
 * Lets the player pick the game speed by clicking an object with a collider. The collider starts
 * disabled, is enabled once the intro camera has zoomed in, and is disabled again whenever any
 * speed-chosen message arrives. A click plays the interaction sound and broadcasts this button's
 * speed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(Collider))]
    public sealed class SpeedButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private SpeedName _speedName = SpeedName.SLOW;

        private Collider _collider;

        private void Awake()
        {
            _collider = GetComponent<Collider>();
            // Disabled at start, so clicks are ignored until the intro zoom has finished.
            _collider.enabled = false;
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.AddListener<IntroCameraZoomedInMessage>(OnIntroCameraZoomedIn);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.RemoveListener<IntroCameraZoomedInMessage>(OnIntroCameraZoomedIn);
        }

        private void OnIntroCameraZoomedIn(IntroCameraZoomedInMessage message, object sender)
        {
            _collider.enabled = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Reacts only when this object is what the pointer raycast hit.
            if (eventData.pointerCurrentRaycast.gameObject == gameObject)
            {
                Audio.AudioSourcePool.PlayUserInteraction();
                Messages.MessageSystem.BroadCastToAll(new GameSpeedChosenMessage(_speedName), this);
            }
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            _collider.enabled = false;
        }
    }
}
