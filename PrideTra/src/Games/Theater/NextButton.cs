/*
 * Shows the next board only while the running count of added characters is positive, hides it when
 * a photograph sequence starts, and broadcasts NextButtonClickedMessage when clicked. Add and
 * remove messages change the count before rechecking it, while exercise start, character selection
 * and new act messages only recheck it.
 */
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra.Games.Theater
{
    public class NextButton : TheaterBoard
    {
        /// <summary>
        /// Starts at zero, so the board stays hidden until the first AddCharacterMessage arrives.
        /// </summary>
        private int _characterCount = 0;

        protected override void Awake()
        {
            base.Awake();        
            // A forced hide snaps the visual down and deactivates the object at once instead of
            // tweening.
            Hide(true);

            MessageSystem.AddListener<ExerciseStartedMessage>(OnShowAction, null);
            MessageSystem.AddListener<CharacterSelectedMessage>(OnShowAction, null);
            MessageSystem.AddListener<AddCharacterMessage>(OnAddCharacter, null);
            MessageSystem.AddListener<RemoveCharacterButtonClickedMessage>(OnRemoveCharacter, null);
            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnHideAction, null);
            MessageSystem.AddListener<NewActStartedMessage>(OnShowAction, null);
        }

        private void OnDestroy()
        {
            // Each listener added in Awake is removed here with the same handler.
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnShowAction, null);
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnShowAction, null);
            MessageSystem.RemoveListener<AddCharacterMessage>(OnAddCharacter, null);
            MessageSystem.RemoveListener<RemoveCharacterButtonClickedMessage>(OnRemoveCharacter, null);
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnHideAction, null);
            MessageSystem.RemoveListener<NewActStartedMessage>(OnShowAction, null);
        }

        /// <summary>
        /// TheaterBoard calls this only after a rise tween has completed and made the board
        /// clickable.
        /// </summary>
        protected override void OnClick()
        {
            MessageSystem.BroadCastToOthers(new NextButtonClickedMessage(), this);
        }

        private void OnAddCharacter(AddCharacterMessage message, object sender)
        {
            _characterCount++;
            OnShowAction(message, sender);
        }

        private void OnRemoveCharacter(RemoveCharacterButtonClickedMessage message, object sender)
        {
            _characterCount--;
            OnShowAction(message, sender);
        }

        private void OnShowAction(IMessage message, object sender)
        {
            // For example, after two adds and one remove the count is 1 and the board rises; after
            // the second remove it is 0 and the board drops.
            if (_characterCount > 0)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        private void OnHideAction(IMessage message, object sender)
        {
            Hide();
        }
    }
}
