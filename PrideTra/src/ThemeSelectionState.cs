using PrideTra.Messages;

namespace PrideTra
{
public sealed class ThemeSelectionState : AbstractElviTraState<HUBMachine>
{
	public override ElviTraStateName StateName => ElviTraStateName.ThemeSelection;

	protected override void OnEnter()
	{
		MessageSystem.AddListener<ThemeSelectedMessage>(OnThemeSelected);
	}

	protected override void OnExit()
	{
		MessageSystem.RemoveListener<ThemeSelectedMessage>(OnThemeSelected);
	}

	private void OnThemeSelected(ThemeSelectedMessage message, object sender)
	{
		// The theme is stored before the change message goes out, so listeners reading
		// ElviTraSettings.Theme see the new value.
		ElviTraSettings.Theme = message.SelectedTheme;
		MessageSystem.BroadCastToAll(new ThemeChangedMessage(ElviTraSettings.Theme), this);
		GoToState(ElviTraStateName.Village);
	}
}
}
