/*
 * Crash object that stands in for the riders during a collision. Peleton creates it, and
 * ShowCorrectRiders turns on one visual per crashed rider, chosen by name. The two event methods
 * end the crash in two steps. The first hides the visuals and broadcasts RidersBackInActionMessage
 * so Peleton shows the real riders again. The second broadcasts CollisionCompleteMessage so
 * Peleton destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace {
	public class Collision : MonoBehaviour {
		[SerializeField] private GameObject _bearVisual;
		[SerializeField] private GameObject _moleVisual;
		[SerializeField] private GameObject _foxVisual;
		[SerializeField] private GameObject _bunnyVisual;
		[SerializeField] private GameObject _chickenVisual;

		public void ShowCorrectRiders(List<Rider> riders) {
			// All visuals are hidden first so that only riders in the given list show; a name
			// outside the five cases shows nothing.
			_bearVisual.SetActive(false);
			_moleVisual.SetActive(false);
			_foxVisual.SetActive(false);
			_bunnyVisual.SetActive(false);
			_chickenVisual.SetActive(false);
			foreach(var rider in riders) {
				switch(rider.RiderName) {
					case RiderNames.Bear   : _bearVisual.SetActive(true); break;
					case RiderNames.Mole   : _moleVisual.SetActive(true); break;
					case RiderNames.Fox    : _foxVisual.SetActive(true); break;
					case RiderNames.Bunny  : _bunnyVisual.SetActive(true); break;
					case RiderNames.Chicken: _chickenVisual.SetActive(true); break;
				}
			}
		}

		public void OnRidersBackInActionAnimEvent() {
			// Hidden here because Peleton reactivates the real riders on the message below, and
			// otherwise both would be visible.
			_bearVisual.SetActive(false);
			_moleVisual.SetActive(false);
			_foxVisual.SetActive(false);
			_bunnyVisual.SetActive(false);
			_chickenVisual.SetActive(false);
			MessageSystem.BroadCastToAll<RidersBackInActionMessage>(new RidersBackInActionMessage(), this);
		}

		public void OnCollisionCompleteAnimEvent() {
			MessageSystem.BroadCastToAll<CollisionCompleteMessage>(new CollisionCompleteMessage(), this);
		}
	}
}
