/*
 * Shows one character's portrait on a clickable theater board and keeps its highlight in step with
 * the character selection. SetCharacterData must run first. It finds the child RawImage and
 * SpriteRenderer, sets the portrait, shows the board unselected and only then subscribes to
 * selection messages. A click broadcasts the character and highlights this board. A selection
 * message keeps the highlight only on the board whose character matches. Removing a character or
 * clicking next clears the highlight.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.Theater
{
    public sealed class CharacterBoard : TheaterBoard
    {
        #region Public Methods
        public void SetCharacterData(CharacterData character)
        {
            // The child components are fetched here rather than in Awake, so ShowSelectedStatus
            // must not run before this method has been called.
            _image = this.SafeGetChildComponent<RawImage>(false);
            _background = this.SafeGetChildComponent<SpriteRenderer>(false);
            _character = character;

            _image.texture = _character.Portrait;

            ShowSelectedStatus(false);

            MessageSystem.AddListener<CharacterSelectedMessage>(OnCharacterSelected);
            MessageSystem.AddListener<RemoveCharacterButtonClickedMessage>(OnCharacterRemoved);
            MessageSystem.AddListener<NextButtonClickedMessage>(OnNextButtonClicked);
        }
        #endregion

        #region Unity Base methods
        void OnDestroy()
        {
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnCharacterSelected);
            MessageSystem.RemoveListener<RemoveCharacterButtonClickedMessage>(OnCharacterRemoved);
            MessageSystem.RemoveListener<NextButtonClickedMessage>(OnNextButtonClicked);
        }
        #endregion

        #region Protected Methods
        protected override void OnClick()
        {
            // The clicked board highlights itself right away, without waiting for a reply message.
            MessageSystem.BroadCastToAll(new CharacterBoardClickedMessage(_character), this);
            ShowSelectedStatus(true);
        }
        #endregion

        #region Private Methods
        private void OnCharacterSelected(CharacterSelectedMessage message, object sender)
        {
            // Each board compares the selected character with its own, so the matching board is
            // highlighted and every other board is dimmed.
            ShowSelectedStatus(message.Character == _character);
        }
        private void OnCharacterRemoved(RemoveCharacterButtonClickedMessage message, object sender)
        {
            ShowSelectedStatus(false);
        }
        private void OnNextButtonClicked(NextButtonClickedMessage message, object sender)
        {
            ShowSelectedStatus(false);
        }

        /// <summary>
        /// Only the portrait's alpha changes and its RGB is kept. With the defaults, selected gives
        /// alpha 1 on a white background, and unselected gives alpha 0.75 on a gray background.
        /// </summary>
        private void ShowSelectedStatus(bool isSelected)
        {
            Color newColor = _image.color;
            if (isSelected)
            {
                _background.color = _backgroundEnabledColor;
                newColor.a = _portraitEnabledAlpha;
            }
            else
            {
                _background.color = _backgroundDisabledColor;
                newColor.a = _portraitDisabledAlpha;
            }
            _image.color = newColor;
        }
        #endregion

        #region Fields
        [SerializeField, Range(0, 1)]
        private float _portraitEnabledAlpha = 1;

        [SerializeField, Range(0, 1)]
        private float _portraitDisabledAlpha = 0.75f;

        [SerializeField]
        private Color _backgroundEnabledColor = Color.white;

        [SerializeField]
        private Color _backgroundDisabledColor = Color.gray;
        CharacterData _character;

        private RawImage _image;
        private SpriteRenderer _background;
        #endregion
    }
}
