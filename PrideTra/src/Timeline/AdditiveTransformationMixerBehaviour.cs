/*
 * Rotates a bound Transform by stacking rotation offsets from its clip inputs on top of the local
 * rotation captured on the first processed frame, and restores that rotation when the graph stops.
 * Each clip's progress on the root timeline clock is clamped to 0–1, optionally reversed,
 * evaluated by its transformation and scaled by its angle.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Timeline
{
	/// <remarks>
	/// A behaviour that is attached to a playable
	/// <see cref="PlayableBehaviour"/>
	/// </remarks>
	public class AdditiveTransformationMixerBehaviour : PlayableBehaviour
	{
		private bool _firstFrameHappened;

		private Quaternion _defaultRotation;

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
				_defaultRotation = trackBinding.localRotation;
				_firstFrameHappened = true;
			}

			// Root time keeps clip start and end on the timeline's clock: start 2, end 6 and time
			// 3 give 0.25, or 0.75 when reversed.
			var playableTime = playable.GetGraph().GetRootPlayable(0).GetTime();

			var finalAngleOffset = Quaternion.identity;

			for (var i = 0; i < inputCount; i++)
			{
				var inputPlayable = (ScriptPlayable<AdditiveTransformationBehaviour>)playable.GetInput(i);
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

				var rot = behaviour.axis * (behaviour.angle * aniValue);

				// Euler offsets are multiplied in input order, then applied after the rest
				// rotation.
				finalAngleOffset *= Quaternion.Euler(rot);
			}
			trackBinding.localRotation = _defaultRotation * finalAngleOffset;
		}

		public override void OnGraphStop(Playable playable)
		{
			if (trackBinding != null)
			{
				trackBinding.localRotation = _defaultRotation;
			}

			base.OnGraphStop(playable);
		}
	}
}
