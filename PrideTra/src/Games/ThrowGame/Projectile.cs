/*
 * Drives a throwable projectile through its Animator. A tap broadcasts ProjectileClickedMessage.
 * Throw and Reset fire animator triggers. Two animation-event methods report the board impact and
 * the landing as messages.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.ThrowGame
{
	[RequireComponent(typeof(Animator))]
	public sealed class Projectile : MonoBehaviour, IPointerDownHandler
	{
		private Animator _animator;

		private readonly float _scaleTime = 0.15f;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
            AudioSourcePool.PlayUserInteraction();
            MessageSystem.BroadCastToOthers(new ProjectileClickedMessage(), this);
		}

		public void Throw()
		{
			_animator.SetTrigger("throw");
		}

		public void Reset()
		{
			StartCoroutine(DoReset());
		}

		/// <summary>
		/// Scales down linearly from the current size over 0.15 s; at t = 0.075 it is half of
		/// startScale. Only after the reset trigger is the full scale restored, so the projectile
		/// reappears at its reset pose.
		/// </summary>
		private IEnumerator DoReset()
		{
			var startScale = transform.localScale;
			var t = 0f;
			while (t < _scaleTime)
			{
				t += Time.deltaTime;
				transform.localScale = startScale * (1 - (t / _scaleTime));
				yield return null;
			}

			// Sent before the reset trigger, so the particle handler stops emission while the
			// projectile is hidden.
			MessageSystem.BroadCastToOthers(new ProjectileResetMessage(), this);
			_animator.SetTrigger("reset");
			transform.localScale = startScale;
		}

		public void OnBoardImpactAnimEvent()
		{
			MessageSystem.BroadCastToOthers(new ProjectileHitsBoardMessage(), this);
		}

		public void OnMoleFeedbackAnimEvent()
		{
			MessageSystem.BroadCastToOthers(new ProjectileLandedMessage(), this);
		}
	}
}
