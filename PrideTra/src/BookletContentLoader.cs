/*
 * Drives a booklet through an Animator and gives the base loader rotations from two page
 * transforms: the scrub angle is the difference of their local z angles, and the content turns
 * with the right page. Animation events broadcast PagePairContentOpenedMessage when opening ends
 * and unload and destroy the booklet when closing ends; ForceOpen broadcasts at once.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra
{
	[RequireComponent(typeof(Animator))]
	public class BookletContentLoader : BaseContentLoader
	{
		[SerializeField] private Transform _leftPage;
		[SerializeField] private Transform _rightPage;
		private Animator _animator;

		public override float ContentScrubRotation { get { return _leftPage.localEulerAngles.z - _rightPage.localEulerAngles.z; } }
		public override float ContentCounterRotation { get { return _rightPage.localEulerAngles.z; } }

		protected override void Awake()
		{
			base.Awake();
			
			_animator = GetComponent<Animator>();
		}

		public void Open()
		{
			_animator.SetTrigger("open");
		}

		public void Close()
		{
			_animator.SetTrigger("close");
		}

		public void ForceOpen()
		{
			_animator.SetTrigger("forceopen");
			MessageSystem.BroadCastToAll(new PagePairContentOpenedMessage(), this);
		}
		
		public void PagePairContentOpenedAnimEvent()
		{
			MessageSystem.BroadCastToAll(new PagePairContentOpenedMessage(), this);
		}
		
		public void PagePairClosedAnimEvent()
		{
			Unload();
			Destroy(gameObject);
		}
	}
}
