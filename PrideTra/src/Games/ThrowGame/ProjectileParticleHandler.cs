/*
 * Restarts the projectile's child particle system whenever its own Projectile sends
 * ProjectileResetMessage. It stops emission at once and plays again after half a second.
 */
using System.Collections;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ThrowGame
{
	[RequireComponent(typeof(Projectile))]
	public sealed class ProjectileParticleHandler : MonoBehaviour
	{
		private Projectile _projectile;
		private ParticleSystem _particleSystem;
		/// <summary>
		/// Static and shared by all handlers, since a single WaitForSeconds instance can be yielded
		/// again and again.
		/// </summary>
		private static WaitForSeconds _reEnableTime = new WaitForSeconds(0.5f);


		private void Awake()
		{
			_particleSystem = GetComponentInChildren<ParticleSystem>();

			if (_particleSystem == null)
			{
				Debug.LogError("No ParticleSystem found in ProjectileParticleHandler's children", this);
				// With no particle system the handler removes itself and registers no listener.
				Destroy(this);
				return;
			}

			_projectile = GetComponent<Projectile>();
			MessageSystem.AddListener<ProjectileResetMessage>(OnProjectileReset, _projectile);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<ProjectileResetMessage>(OnProjectileReset, _projectile);
		}

		private void OnProjectileReset(ProjectileResetMessage message, object sender)
		{
			_particleSystem.Stop();
			StartCoroutine(DoRestartParticles());
		}

		private IEnumerator DoRestartParticles()
		{
			yield return _reEnableTime;
			_particleSystem.Play();
		}
	}
}
