/*
 * Mixes every additive scale clip on a track into the bound Transform each frame. The scale seen
 * on the first processed frame becomes the base, each clip's curve yields a per-axis multiplier,
 * and those multipliers are multiplied together. Stopping the graph restores the base scale.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Timeline
{
    public class AdditiveScaleMixerBehaviour : PlayableBehaviour
    {
        private bool _firstFrameHappened;
        private Vector3 _defaultScale;
        Transform trackBinding;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            trackBinding = playerData as Transform;

            if (!trackBinding)
            {
                return;
            }

            int inputCount = playable.GetInputCount();

            if (inputCount == 0)
            {
                return;
            }

            // The base scale is captured once per behaviour instance, so later outside changes to
            // the scale are overwritten each frame.
            if (!_firstFrameHappened)
            {
                _defaultScale = trackBinding.localScale;
                _firstFrameHappened = true;
            }

            // Clip progress is measured with the root playable's time against each clip's own
            // start and end, so input weights are not read.
            double timelineTime = playable.GetGraph().GetRootPlayable(0).GetTime();

            Vector3 ScaleMultiplier = Vector3.one;
            for (int i = 0; i < inputCount; i++)
            {
                ScriptPlayable<AdditiveScaleBehaviour> inputPlayable = (ScriptPlayable<AdditiveScaleBehaviour>)playable.GetInput(i);
                AdditiveScaleBehaviour input = inputPlayable.GetBehaviour();
                if (input.transformation == null)
                {
                    continue;
                }

                double duration = (input.CustomClipEnd - input.CustomClipStart);
                var normalizedTime = Mathf.Clamp01((float)((timelineTime - input.CustomClipStart) / duration));

                if (input.reversed)
                {
                    normalizedTime = 1 - normalizedTime;
                }

                float value = input.transformation.Evaluate(normalizedTime);
                // Example: scaleAmount 2 and curve value 0.5 give 1.5, and axis (1, 0, 1) raises
                // 1.5 to those powers to give a multiplier of (1.5, 1, 1.5). Two such clips
                // overlapping give 2.25 on X and Z.
                float bindingValue = Mathf.Lerp(1, input.scaleAmount, value);
                Vector3 axisMultiplyScale = new Vector3(Mathf.Pow(bindingValue, input.axis.x), Mathf.Pow(bindingValue, input.axis.y), Mathf.Pow(bindingValue, input.axis.z));
                ScaleMultiplier.x *= axisMultiplyScale.x;
                ScaleMultiplier.y *= axisMultiplyScale.y;
                ScaleMultiplier.z *= axisMultiplyScale.z;
            }
            trackBinding.localScale = new Vector3(_defaultScale.x * ScaleMultiplier.x, _defaultScale.y * ScaleMultiplier.y, _defaultScale.z * ScaleMultiplier.z);
        }

        public override void OnGraphStop(Playable playable)
        {
            if (trackBinding != null)
            {
                trackBinding.localScale = _defaultScale;
            }

            base.OnGraphStop(playable);
        }
    }
}
