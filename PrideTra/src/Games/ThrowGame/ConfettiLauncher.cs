/*
 * Plays the particle system on the same GameObject when its answer setup's correct board is hit.
 */
using UnityEngine;

namespace PrideTra.Games.ThrowGame
{
	[RequireComponent(typeof(ParticleSystem))]
	public class ConfettiLauncher : MonoBehaviour
	{
		private ParticleSystem _particleSystem;

		private void Awake()
		{
			_particleSystem = GetComponent<ParticleSystem>();
		}

		public void LaunchConfetti()
		{
			_particleSystem.Play();
		}
	}
}
