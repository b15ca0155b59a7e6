/*
 * Logs the GameObject's name each time this component is enabled or disabled.
 */
using UnityEngine;

namespace PrideTra {
	public sealed class ActivationLogger : MonoBehaviour {

		private void OnEnable () {
			Debug.Log(name + " activated.");
		}

		private void OnDisable () {
			Debug.Log(name + " deactivated.");
		}
	}
}
