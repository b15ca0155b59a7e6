/*
 * From Start, fires each configured particle system once after its own delay, checking every item
 * each frame; the coroutine ends once all items have fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.BicycleRace {
	public class ParticleSequencer : MonoBehaviour {
		[SerializeField] private List<ParticleSequencerItem> _items;

		private void Start() {
			StartCoroutine(DoFireParticleCanons());
		}

		private IEnumerator DoFireParticleCanons() {
			var canonsFires = 0;
			var t = 0f;
			
			while(canonsFires < _items.Count) {
				t += Time.deltaTime;
				foreach(var item in _items) {
					// Uses a strict comparison against time summed from Time.deltaTime: a delay of
					// 0.5 fires on the first frame where the running total passes 0.5.
					if(item.HasFired == false && item.delay < t) {
						item.Fire();
						canonsFires++;
					}
				}
				yield return null;
			}
		}
	}

	[System.Serializable]
	public class ParticleSequencerItem {
		public ParticleSystem ParticleSystem;
		public float delay;

		public bool HasFired { get; private set; }

		public void Fire() {
			ParticleSystem.Play();
			HasFired = true;
		}
	}
}
