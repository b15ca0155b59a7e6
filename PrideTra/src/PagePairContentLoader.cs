/*
 * Gives rotations from transforms: the scrub angle is the local y rotation shifted to -180..180
 * and clamped to 0..180 (350° becomes -10, then 0). The content counter-rotates by the parent's y
 * angle, unless this is the last page or has no parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using PrideTra.Messages;

namespace PrideTra
{
	public class PagePairContentLoader : BaseContentLoader
	{
		[SerializeField] private bool _isLastPage;

		public override float ContentScrubRotation { get { var angle = transform.localRotation.eulerAngles.y; if (angle > 180f) angle -= 360f; angle = Mathf.Clamp(angle, 0f, 180f); return angle; } }
		public override float ContentCounterRotation { get { if (_isLastPage || transform.parent == null) return 0; return transform.parent.localEulerAngles.y; } }
	}
}
