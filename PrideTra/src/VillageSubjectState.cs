/*
 * Announces the chosen subject to other listeners on entry and the end of that subject on exit. A
 * back-button click returns to the village start state, which then clears the chosen subject.
 */
using JetBrains.Annotations;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra
{
    /// <summary>
    /// State that lets the user select a subject AND play the game 
    /// </summary>
    [UsedImplicitly]
    public sealed class VillageSubjectState : AbstractElviTraState<VillageMachine>
    {
        public override ElviTraStateName StateName { get { return ElviTraStateName.VillageSubject; } }

        protected override void OnEnter()
        {
            // Depends on ChosenSubject having been set by the start state before the switch to
            // this one.
            MessageSystem.BroadCastToOthers(	new SubjectStateEnterMessage(VillageMachine.ChosenSubject), this);
            MessageSystem.AddListener<BackButtonClickedMessage>(OnBackButtonClicked);
        }

        protected override void OnExit()
        {
            // Broadcasts whatever ChosenSubject holds at exit time. The start state resets it to
            // None when it is entered.
            MessageSystem.BroadCastToOthers(new SubjectStateExitMessage(VillageMachine.ChosenSubject), this);
            MessageSystem.RemoveListener<BackButtonClickedMessage>(OnBackButtonClicked);
        }

        void OnBackButtonClicked(BackButtonClickedMessage message, object sender)
        {
            GoToState(ElviTraStateName.VillageStart);
        }
    }
}
