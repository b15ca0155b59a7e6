/*
 * Runs a stage slot that holds one TheaterCharacter child and handles its selection, pose, flip
 * and removal in response to UI messages. Only one slot is selected at a time: selecting
 * broadcasts CharacterSelectedMessage, and every slot whose character has another name deselects.
 * Dragging a character into another slot's trigger swaps the two characters between their slots
 * and broadcasts CharacterSwappedMessage. Other slots use that message to take back characters
 * moved out during the same drag. Selection is allowed only from NewActStartedMessage until
 * StartPhotographSequenceMessage.
 */
using UnityEngine;
using PrideTra;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public sealed class TheaterPosition : MonoBehaviour
    {
        [SerializeField] private GameObject _lightBeam = null;

        /// <summary>
        /// _isSelected gates pose, flip and remove; _allowedToSelect gates Select and stays false
        /// until the first new act.
        /// </summary>
        private bool _isSelected = false;
        private bool _allowedToSelect = false;
        private TheaterCharacter _character;
        /// <summary>
        /// The character this slot held when the last drag started, and whether that character was
        /// the one being dragged; both are used to undo swaps on other slots.
        /// </summary>
        private TheaterCharacter _dragStartCharacter;
        private bool _isStartOfDrag = false;

        private void Awake()
        {
            _character = this.SafeGetChildComponent<TheaterCharacter>(false);

            MessageSystem.AddListener<DragStartedMessage>(OnDragStarted);
            MessageSystem.AddListener<RemoveCharacterButtonClickedMessage>(OnRemoveSelectedCharacter);
            MessageSystem.AddListener<PoseSelectedMessage>(OnPoseSelected);
            // Registered for the current character only; SetCharacter moves this registration when
            // the slot's character changes.
            MessageSystem.AddListener<CharacterClickedMessage>(OnCharacterClicked, _character);
            MessageSystem.AddListener<CharacterSelectedMessage>(OnCharacterSelected);
            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnPhotoSequence);
            MessageSystem.AddListener<NewActStartedMessage>(OnNewAct);
            MessageSystem.AddListener<FlipCharacterButtonClickedMessage>(OnFlipCharacterButtonClicked);
            MessageSystem.AddListener<AllPicturesTakenMessage>(OnAllPicturesTaken);
            MessageSystem.AddListener<CharacterSwappedMessage>(OnCharacterSwapped);
            MessageSystem.AddListener<CharacterBoardClickedMessage>(OnCharacterBoardClicked);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<DragStartedMessage>(OnDragStarted);
            MessageSystem.RemoveListener<RemoveCharacterButtonClickedMessage>(OnRemoveSelectedCharacter);
            MessageSystem.RemoveListener<PoseSelectedMessage>(OnPoseSelected);
            MessageSystem.RemoveListener<CharacterClickedMessage>(OnCharacterClicked, _character);
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnCharacterSelected);
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnPhotoSequence);
            MessageSystem.RemoveListener<NewActStartedMessage>(OnNewAct);
            MessageSystem.RemoveListener<FlipCharacterButtonClickedMessage>(OnFlipCharacterButtonClicked);
            MessageSystem.RemoveListener<AllPicturesTakenMessage>(OnAllPicturesTaken);
            MessageSystem.RemoveListener<CharacterSwappedMessage>(OnCharacterSwapped);
            MessageSystem.RemoveListener<CharacterBoardClickedMessage>(OnCharacterBoardClicked);
        }

        private void OnCharacterBoardClicked(CharacterBoardClickedMessage message, object sender)
        {
            // Matched by name; a slot with no data compares a null name, so it does not match a
            // named character and is deselected.
            if (message.Character.Name == _character.Data?.Name)
            {
                if (!_character.IsActive)
                {
                    // A board click for an inactive character first asks for it to be added, then
                    // it stands up.
                    MessageSystem.BroadCastToOthers(new AddCharacterMessage(), this);
                }

                _character.StandUp();
                Select();
            }
            else
            {
                Deselect();
            }
        }

        private void OnCharacterSwapped(CharacterSwappedMessage message, object sender)
        {

            // After a swap, a slot that now holds an inactive character other than the one it held
            // at drag start, and that was not the drag origin, pulls its first character back from
            // whichever slot holds it. The swap broadcast that follows finds this slot holding
            // _dragStartCharacter again, so the swap back does not repeat.
            if (!_character.IsActive && _character != _dragStartCharacter && !_isStartOfDrag)
            {
                SwapCharacters(_dragStartCharacter, false);
            }

            // The beam follows whichever slot holds the character being dragged.
            _lightBeam.SetActive(_character.IsDragging);
        }

        private void OnDragStarted(DragStartedMessage message, object sender)
        {
            _isStartOfDrag = _character.IsDragging;
            _dragStartCharacter = _character;
        }

        public void SetData(CharacterData data)
        {
            _character.SetData(data);
        }

        public void Select()
        {
            // Does nothing if already selected, so repeated clicks do not broadcast again.
            if (!_isSelected && _allowedToSelect)
            {
                _isSelected = true;
                _character.Select(true);
                MessageSystem.BroadCastToAll(new CharacterSelectedMessage(_character.Data), this);
            }
        }

        public void Deselect()
        {
            _isSelected = false;
            _lightBeam.SetActive(false);
            _character.Select(false);
        }

        private void OnPoseSelected(PoseSelectedMessage message, object sender)
        {
            if (_isSelected)
            {
                _character.SetPose(message.SelectedPose);
            }
        }

        private void OnCharacterClicked(CharacterClickedMessage message, object sender)
        {
            Select();
        }

        private void OnRemoveSelectedCharacter(RemoveCharacterButtonClickedMessage message, object sender)
        {
            if (_isSelected)
            {
                Deselect();
                _character.FallDown();
            }
        }

        private void OnCharacterSelected(CharacterSelectedMessage message, object sender)
        {
            // A character without data has no name to match, so its slot is deselected.
            if (_character.Data?.Name == message.Character.Name)
            {
                if (_character.Data != null)
                {
                    _isSelected = true;
                    _character.Select(true);
                    _lightBeam.SetActive(true);
                }
            }
            else
            {
                Deselect();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            TheaterCharacter character = other.GetComponent<TheaterCharacter>();

            if (character != null && character != _character)
            {              
                SwapCharacters(character);
            }
        }

        private void SwapCharacters(TheaterCharacter other, bool doSelection = true)
        {
            // A character not parented under a slot is not moved, but with doSelection the
            // selection below still toggles.
            TheaterPosition otherCharactersPosition = other.GetComponentInParent<TheaterPosition>();

            if (otherCharactersPosition != null)
            {
                // The other slot takes this slot's character before this slot adopts the entering
                // one; the order matters because the second call replaces _character.
                otherCharactersPosition.SetCharacter(_character);
                SetCharacter(other);
                MessageSystem.BroadCastToAll(new CharacterSwappedMessage(), this);
            }

            // Select may still do nothing here when _allowedToSelect is false.
            if (_isSelected && doSelection)
            {
                Deselect();
            }
            else if (doSelection)
            {
                Select();
            }
        }

        private void SetCharacter(TheaterCharacter newCharacter)
        {
            MessageSystem.RemoveListener<CharacterClickedMessage>(OnCharacterClicked, _character);

            _character = newCharacter;
            // Reparenting and zeroing the local position snaps the character onto this slot.
            _character.transform.SetParent(transform);
            _character.transform.localPosition = Vector3.zero;

            MessageSystem.AddListener<CharacterClickedMessage>(OnCharacterClicked, _character);
        }

        private void OnFlipCharacterButtonClicked(FlipCharacterButtonClickedMessage message, object sender)
        {
            if (_isSelected)
            {
                _character.Flip();
            }
        }

        private void OnPhotoSequence(StartPhotographSequenceMessage message, object sender)
        {
            // Photos are taken with nothing selected, and selection stays blocked until the next
            // act.
            Deselect();
            _allowedToSelect = false;
        }

        private void OnNewAct(NewActStartedMessage message, object sender)
        {
            _character.ActChanged();
            _allowedToSelect = true;
        }

        private void OnAllPicturesTaken(AllPicturesTakenMessage message, object sender)
        {
            // Every slot reacts to this, so all characters fall down after the last photo.
            _character.FallDown();
        }
    }
}
