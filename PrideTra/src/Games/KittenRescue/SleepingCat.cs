/*
 * Sets the required Animator's distracted flag once in Awake and does nothing after that.
 */
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
	[RequireComponent(typeof(Animator))]
	public class SleepingCat : MonoBehaviour
	{
		private Animator _animator;

		private void Awake()
		{
			_animator = GetComponent<Animator>();

			_animator.SetBool("distracted", true);
		}
	}
}
