using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Timeline
{
	/// <remarks>
	/// A behaviour that is attached to a playable.
	/// </remarks>
	public class FunctionCallMixerBehaviour : PlayableBehaviour
	{
		private GameObject trackBinding;
		/// <summary>
		/// <para>
		/// Implement this method to perform an action on the targets during playback.
		/// This method is invoked for every PlayableBehaviour with a pair greater than 1
		/// </para>
		/// </summary>
		/// <param name="playable">
		/// The Playable on which this PlayableBehaviour is attached to.
		/// </param>
		/// <param name="info">
		/// Information about the current frame.
		/// </param>
		/// <param name="playerData">
		/// An user defined data.
		/// </param>
		/// <remarks>
		/// <para type="description">
		/// See <see cref="PlayableBehaviour.ProcessFrame"/> for more information.
		/// </para>
		/// </remarks>
		public override void ProcessFrame(Playable playable, FrameData info, object playerData)
		{
			trackBinding = playerData as GameObject;

			if (!trackBinding)
				return;

			var inputCount = playable.GetInputCount();

			if (inputCount == 0)
				return;
			//get the current time on the track		
			var playableTime = playable.GetGraph().GetRootPlayable(0).GetTime();

			for (var i = 0; i < inputCount; i++)
			{
				var inputPlayable = (ScriptPlayable<FunctionCallBehaviour>)playable.GetInput(i);
				var behaviour = inputPlayable.GetBehaviour();

				// Fires on the first frame at or past the start, even if playback skipped over it;
				// seeking back before the start does not fire it again.
				if (playableTime >= behaviour.CustomClipStart && behaviour.DidFire == false)
				{
					//we jumped the start time on the clip
					behaviour.DidFire = true;

					//its fired now, so dont fire ever again

					if (Application.isPlaying)
						trackBinding.SendMessage(behaviour.method);
				}
			}
		}
	}
}
