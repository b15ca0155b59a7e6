/*
 * Calling ActivateParticles starts every confetti particle system in the serialized array at once.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	public sealed class EndSignals : MonoBehaviour
	{
		[SerializeField] private ParticleSystem[] _confetti;

		public void ActivateParticles()
		{
			foreach (var particle in _confetti)
			{
				particle.Play();
			}
		}
	}
}
