/*
 * Turns a UIState into which of seven serialized elements are visible. UpdateView rebuilds the
 * show list, then visits every element: those with a BaseButton component are animated through
 * Show or Hide, and the rest are switched on or off. States without a case, such as MessageBox,
 * Loading and None, hide every element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.UI
{
	public class UIView : MonoBehaviour
	{
		[SerializeField]
		private UIBehaviour _closeButton = null;

		[SerializeField]
		private UIBehaviour _soundSettingsbutton = null;
		
		[SerializeField]
		private UIBehaviour _backToThemesButton = null;

		[SerializeField]
		private GameSelectionUI _gameSelection = null;

		[SerializeField]
		private UIBehaviour _instructionButton = null;

		[SerializeField]
		private ProgressBar _progressBar = null;

		[SerializeField]
        private UISoundSettings _soundSettings;


		private List<MonoBehaviour> _show = new List<MonoBehaviour>();
		private MonoBehaviour[] _allElements = null;

		public ProgressBar ProgressBar => _progressBar;

		private void Awake()
		{
			// UpdateView relies on this array, so it must not be called before Awake.
			_allElements = new MonoBehaviour[] { _closeButton, _soundSettingsbutton, _backToThemesButton,
				_gameSelection, _instructionButton, _progressBar, _soundSettings };
		}

		public void UpdateView(UIState state)
		{
            // Reused list, cleared on each call instead of being allocated again.
            _show.Clear();

			switch(state)
			{
				case UIState.ClosedBook:
					_show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
					break;

				case UIState.ThemeSelection:
					_show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
					break;

				case UIState.Village:
					_show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
                    _show.Add(_backToThemesButton);
					break;

				case UIState.GameSelection:
					_show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
					_show.Add(_gameSelection);
					break;

				case UIState.InGame:
					_show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
					_show.Add(_instructionButton);
					_show.Add(_progressBar);
					break;

                // Transition shows the same base set as ClosedBook and ThemeSelection.
                case UIState.Transition:
                    _show.Add(_closeButton);
					_show.Add(_soundSettingsbutton);
					_show.Add(_soundSettings);
					break;
            }

			// Every element is set on each call, so anything not listed for the new state is
			// hidden, whatever it showed before.
			foreach(MonoBehaviour element in _allElements)
			{
				// BaseButton is looked up on the element's GameObject, so it need not be the
				// element itself.
				if(element.GetComponent<BaseButton>() != null)
				{
					if(_show.Contains(element))
					{
						element.GetComponent<BaseButton>().Show();
					}
					else
					{
						element.GetComponent<BaseButton>().Hide();
					}
				}
				else
				{
					if(_show.Contains(element))
					{
						element.gameObject.SetActive(true);
					}
					else
					{
						element.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
