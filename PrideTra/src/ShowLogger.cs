/*
 * Hides the ScreenLogger output at start and lets the D key toggle it when VersionInfo.Environment
 * is Dev, or anywhere once the override is unlocked. Until then, OnGUI consumes each key press
 * made with Control, Shift or Alt, and E with any of them unlocks the override.
 */
using UnityEngine;

namespace PrideTra {
	[RequireComponent(typeof(AClockworkBerry.ScreenLogger))]
	public sealed class ShowLogger : MonoBehaviour {
		private AClockworkBerry.ScreenLogger _screenLogger;
		private bool _enabledOverride = false;

		void Start() {
			_screenLogger = GetComponent<AClockworkBerry.ScreenLogger> ();
			_screenLogger.ShowLog = false;
		}

		void Update() {
			if (VersionInfo.Environment == MB20Environment.Dev || _enabledOverride) {
				if (Input.GetKeyDown(KeyCode.D)) {
					_screenLogger.ShowLog = !_screenLogger.ShowLog;
				}
			}
		}

		private void OnGUI() {
			if (!_enabledOverride && Event.current.rawType == EventType.KeyDown) {
				EventCallBack (Event.current);
			}
		}

		private void EventCallBack(Event e) {
			if ((e.modifiers & (EventModifiers.Control | EventModifiers.Shift | EventModifiers.Alt)) == 0)
				return;

			e.Use ();

			if (e.keyCode == KeyCode.E) {
				_enabledOverride = true;
			}
		}
	}
}
