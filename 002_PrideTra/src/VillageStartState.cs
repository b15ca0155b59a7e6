using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra
{
/// <summary>
/// Waits for a subject and records it in VillageMachine.ChosenSubject before moving to
/// VillageSubject.
/// </summary>
public sealed class VillageStartState : AbstractElviTraState<VillageMachine>
{
	public override ElviTraStateName StateName => ElviTraStateName.VillageStart;

	protected override void OnEnter()
	{
		// Subscribed only while active, so subject selections outside this state are ignored.
		MessageSystem.AddListener<SubjectSelectedMessage>(OnSubjectSelected);
	}

	protected override void OnExit()
	{
		MessageSystem.RemoveListener<SubjectSelectedMessage>(OnSubjectSelected);
	}

	private void OnSubjectSelected(SubjectSelectedMessage message, object sender)
	{
		VillageMachine.ChosenSubject = message.SelectedSubject;
		GoToState(ElviTraStateName.VillageSubject);
	}
}
}
