/*
 * Fills the pose boards with the selected character's available poses, raising the board of the
 * current pose to the selected height and the rest to normal height, and drops all boards when the
 * character is removed or next is clicked. A later PoseSelectedMessage resets heights for the same
 * character without dropping the boards first.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideTra.Audio;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public sealed class PoseBoardController : BoardController
    {
        /// <summary>
        /// Null means no character is shown; UpdateBoards reads it, so it must be set before boards
        /// are updated.
        /// </summary>
        private CharacterData _selectedCharacterData;

        private void Awake()
        {
            MessageSystem.AddListener<CharacterSelectedMessage>(OnCharacterSelected, null);
            MessageSystem.AddListener<RemoveCharacterButtonClickedMessage>(OnHideAction, null);
            MessageSystem.AddListener<NextButtonClickedMessage>(OnHideAction, null);
            MessageSystem.AddListener<PoseSelectedMessage>(OnPoseSelected, null);
        }

        private void Start()
        {
            HideBoards(true);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<RemoveCharacterButtonClickedMessage>(OnHideAction, null);
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnCharacterSelected, null);
            MessageSystem.RemoveListener<NextButtonClickedMessage>(OnHideAction, null);
            MessageSystem.RemoveListener<PoseSelectedMessage>(OnPoseSelected, null);
        }

        private void OnCharacterSelected(CharacterSelectedMessage message, object sender)
        {
            // Selecting the character already shown does nothing, so its boards do not drop and
            // rise again; names decide sameness.
            if (_selectedCharacterData == null || _selectedCharacterData.Name != message.Character.Name)
            {
                _selectedCharacterData = message.Character;
                // goDownFirst makes each board drop to hidden height before rising with its new
                // pose.
                UpdateBoards(message.Character.SelectedPose, true);            
            }
        }

        private void OnPoseSelected(PoseSelectedMessage message, object sender)
        {
            UpdateBoards(message.SelectedPose);
        }

        private void UpdateBoards(PoseData selectedPose, bool goDownFirst = false)
        {
            for (int i = 0; i < _boards.Count; i++)
            {
                int index = i; // Closure safety

                // Boards past the end of the pose list are hidden; with five boards and three
                // poses, boards 0 to 2 show poses and 3 and 4 drop.
                if (index < _selectedCharacterData.AvailablePoses.Count)
                {
                    var pose = _selectedCharacterData.AvailablePoses[index];
                    var board = (_boards[i] as PoseBoard);
                    board.SetPose(pose);

                    if (selectedPose == pose)
                    {
                        _boards[i].ShowSelected(goDownFirst);
                    }
                    else
                    {
                        _boards[i].Show(goDownFirst);
                    }
                }
                else
                {
                    _boards[i].Hide();
                }
            }
        }

        private void OnHideAction(IMessage message, object sender)
        {
            // Clearing the selection lets the next selection of the same character rebuild the
            // boards.
            _selectedCharacterData = null;
            HideBoards();
        }
    }
}
