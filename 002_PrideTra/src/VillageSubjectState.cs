using PrideTra.Messages;

namespace PrideTra
{
/// <summary>
/// The subject view itself needs no setup; booklets react to its enter and exit messages.
/// </summary>
public sealed class VillageSubjectState : AbstractElviTraState<VillageMachine>
{
	public override ElviTraStateName StateName => ElviTraStateName.VillageSubject;

	protected override void OnEnter()
	{
	}

	protected override void OnExit()
	{
	}
}
}
