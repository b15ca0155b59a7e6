/*
 * Lets a theme be chosen once per visit to the theme-selection state. Entering that state makes
 * the button clickable, and any ThemeSelectedMessage, from this button or another, disables it
 * until the state is entered again. A click broadcasts the serialized theme number.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra
{
    public sealed class ThemeButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        int _theme;

        bool _isClickable;

        void Awake()
        {
            MessageSystem.AddListener<StateEnterMessage>(OnStateEntered);
            MessageSystem.AddListener<ThemeSelectedMessage>(OnThemeSelected);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<StateEnterMessage>(OnStateEntered);
            MessageSystem.RemoveListener<ThemeSelectedMessage>(OnThemeSelected);
        }

        private void OnStateEntered(StateEnterMessage message, object sender)
        {
            if (message.StateName == ElviTraStateName.ThemeSelection)
            {
                _isClickable = true;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_isClickable)
            {
                AudioSourcePool.PlayUserInteraction();
                // Because the message goes to all listeners, this button also receives its own
                // message and turns itself off.
                MessageSystem.BroadCastToAll(new ThemeSelectedMessage(_theme), this);
            }
        }

        private void OnThemeSelected(ThemeSelectedMessage message, object sender)
        {
            _isClickable = false;
        }
    }
}
