/*
 * Starting state of the hub machine; on entry it immediately requests the hub page set in
 * ElviTraSettings.
 */
using PrideTra.Messages;

namespace PrideTra
{
// First Booklet Page is opened
public sealed class ClosedState : AbstractElviTraState<HUBMachine>
{
	public override ElviTraStateName StateName => ElviTraStateName.ClosedBook;

	protected override void OnEnter()
	{
		GoToState(ElviTraSettings.FirstHUBPageToOpen);
	}
}
}
