using UnityEngine;

namespace PrideTra.Messages
{
	/// <summary>
	/// Carries the Animator that finished retracting.
	/// </summary>
	public sealed class RetractAnimationDoneMessage : IMessage
	{
		public Animator Animator
		{
			get;
			private set;
		}

		public RetractAnimationDoneMessage(Animator animator)
		{
			Animator = animator;
		}
	}
}
