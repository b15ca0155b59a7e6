/*
 * Names nine interface states; None is 0, so it is the default value.
 */
namespace PrideTra.UI
{
	public enum UIState
	{
		None,
		ClosedBook,
		ThemeSelection,
		Village,
		GameSelection,
		InGame,
		Transition,
		MessageBox,
		Loading
	}
}
