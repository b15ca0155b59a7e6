/*
 * Fires the mole's "jump" animator trigger, and broadcasts MoleAnimationCompleteMessage when
 * OnMoleCompleteAnimEvent is invoked.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ThrowGame
{
	[RequireComponent(typeof(Animator))]
	public sealed class Mole : MonoBehaviour
	{
		private Animator _animator;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		public void Jump()
		{
			_animator.SetTrigger("jump");
		}

		public void OnMoleCompleteAnimEvent()
		{
			MessageSystem.BroadCastToOthers(new MoleAnimationCompleteMessage(), this);
		}
	}
}
