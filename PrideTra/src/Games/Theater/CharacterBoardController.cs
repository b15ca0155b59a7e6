/*
 * Fills and shows the character boards for the current exercise. When an exercise starts, board i
 * receives character i. A new act shows the boards that have a character and deactivates the rest.
 * The start of a photograph sequence hides them all. Every board starts force-hidden in Start. An
 * exercise must start before the first NewActStartedMessage, because ShowBoards reads _characters.
 */
using System.Collections.Generic;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public sealed class CharacterBoardController : BoardController
    {
        #region UnityMethods
        void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnHideAction);
            MessageSystem.AddListener<NewActStartedMessage>(OnShowAction);
        }

        void Start()
        {
            HideBoards(true);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnHideAction);
            MessageSystem.RemoveListener<NewActStartedMessage>(OnShowAction);
        }
        #endregion

        #region Private Methods
        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _characters = message.Exercise.Characters;
            UpdatePortraits();
        }

        private void UpdatePortraits()
        {
            // The loop is bounded by the character count, so _boards needs at least that many
            // entries, and each one used must be a CharacterBoard for the cast.
            for (int i = 0; i < _characters.Count; i++)
            {
                (_boards[i] as CharacterBoard).SetCharacterData(_characters[i]);
            }
        }

        private void ShowBoards()
        {
            for (int i = 0; i < _boards.Count; i++)
            {
                // With 3 characters and 5 boards, boards 0 to 2 are shown and boards 3 and 4 are
                // deactivated rather than hidden.
                if (i < _characters.Count)
                    _boards[i].Show();
                else
                    _boards[i].gameObject.SetActive(false);
            }
        }

        private void OnShowAction(IMessage message, object sender)
        {
            ShowBoards();
        }

        private void OnHideAction(IMessage message, object sender)
        {
            HideBoards();
        }
        #endregion

        #region Fields
        private List<CharacterData> _characters;
        #endregion
    }
}
