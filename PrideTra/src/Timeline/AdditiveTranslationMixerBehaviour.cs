/*
 * Moves a bound Transform by summing position offsets from its clip inputs onto the local position
 * captured on the first processed frame, and puts that position back when the graph stops. Each
 * clip's progress on the root timeline clock is clamped to 0–1, optionally reversed, and evaluated
 * by its transformation to scale the clip's axis.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Timeline
{
	/// <remarks>
	/// A behaviour that is attached to a playable
	/// <see cref="PlayableBehaviour"/>
	/// </remarks>
	public class AdditiveTranslationMixerBehaviour : PlayableBehaviour
	{
		private bool _firstFrameHappened;

		private Vector3 _defaultPosition;

		Transform trackBinding;

		public override void ProcessFrame(Playable playable, FrameData info, object playerData)
		{
			trackBinding = playerData as Transform;

			if (!trackBinding)
			{
				return;
			}
			var inputCount = playable.GetInputCount();

			if (inputCount == 0)
			{
				return;
			}

			if (!_firstFrameHappened)
			{
				_defaultPosition = trackBinding.localPosition;
				_firstFrameHappened = true;
			}

			// Root time keeps clip bounds on the timeline clock: start 1, end 3 and time 2.5 give
			// 0.75; past the end the value stays at 1.
			var playableTime = playable.GetGraph().GetRootPlayable(0).GetTime();

			var finalPositionOffset = Vector3.zero;

			for (var i = 0; i < inputCount; i++)
			{
				var inputPlayable = (ScriptPlayable<AdditiveTranslationBehaviour>)playable.GetInput(i);
				var behaviour = inputPlayable.GetBehaviour();
				//Reject eval calls for mixers that have empty clips
				if (behaviour.transformation == null)
				{
					continue;
				}
				//transform global time to clip local time
				var clipDuration = behaviour.CustomClipEnd - behaviour.CustomClipStart;

				var value = Mathf.Clamp01((float)((playableTime - behaviour.CustomClipStart) / clipDuration));

				if (behaviour.reversed)
				{
					value = (1 - value);
				}

				var aniValue = behaviour.transformation.Evaluate(value);

				var pos = behaviour.axis * aniValue;

				// Offsets are added, so the order of the clip inputs does not change the sum.
				finalPositionOffset += pos;
			}

			trackBinding.localPosition = _defaultPosition + finalPositionOffset;
		}

		public override void OnGraphStop(Playable playable)
		{
			if (trackBinding != null)
			{
				trackBinding.localPosition = _defaultPosition;
			}

			base.OnGraphStop(playable);
		}
	}
}
