/*
 * First state of the village machine. On entry it clears the chosen subject and listens for
 * subject selections and back-button clicks until it exits. A selected subject is stored on the
 * machine before switching to the subject state. A back click broadcasts GoBackToThemesMessage to
 * ask for a return to the themes.
 */
using JetBrains.Annotations;
using PrideTra.Messages;

namespace PrideTra
{
    /// <summary>
    /// State that listens for add subject clicks
    /// </summary>
    [UsedImplicitly]
    public sealed class VillageStartState : AbstractElviTraState<VillageMachine>
    {
        public override ElviTraStateName StateName { get { return ElviTraStateName.VillageStart; } }

        protected override void OnEnter()
        {
            VillageMachine.ChosenSubject = SubjectName.None;
		
            MessageSystem.AddListener<SubjectSelectedMessage>(OnSubjectSelected);
            MessageSystem.AddListener<BackButtonClickedMessage>(OnBackButtonClicked);
        }

        void OnBackButtonClicked(BackButtonClickedMessage message, object sender)
        {
            MessageSystem.BroadCastToAll(new GoBackToThemesMessage(), this);
        }

        void OnSubjectSelected(SubjectSelectedMessage message, object sender)
        {
            // Stored before the state change, because the subject state reads ChosenSubject when
            // it enters.
            VillageMachine.ChosenSubject = message.SelectedSubject;
            GoToState(ElviTraStateName.VillageSubject);
        }

        protected override void OnExit()
        {
            // Removing both listeners on exit stops this state from reacting while another village
            // state is active.
            MessageSystem.RemoveListener<SubjectSelectedMessage>(OnSubjectSelected);
            MessageSystem.RemoveListener<BackButtonClickedMessage>(OnBackButtonClicked);
        }
    }
}
