/*
 * Places this object using a list of transforms, one per aspect ratio, when it wakes, based on the
 * main camera's aspect. An entry whose ratio equals the screen ratio exactly wins. Otherwise the
 * entry with the smallest absolute difference is applied.
 */
using UnityEngine;

namespace PrideTra
{
    public sealed class AspectRatioAdaptingCamera : MonoBehaviour
    {
        [SerializeField]
        private AspectRatioSettings _settings;

        private void Awake()
        {
            var aspectRatio = Camera.main.aspect;
            var foundExactMatch = false;

            foreach (var settings in _settings.Settings)
            {
                // This is an exact float comparison, so it matches only when the entry's width
                // divided by height gives the same float as Camera.main.aspect.
                if (aspectRatio == settings.AspectRatio)
                {
                    transform.localPosition = settings.Position;
                    transform.localRotation = settings.Rotation;
                    transform.localScale = settings.Scale;
                    foundExactMatch = true;
                    break;
                }
            }

            if (!foundExactMatch)
            {
                AspectRatioAdaptingCameraSettings closestAspectRatio = null;
                var difference = float.MaxValue;
                foreach(var settings in _settings.Settings)
                {
                    var currentDifference = Mathf.Abs(aspectRatio - settings.AspectRatio);
                    // Strict less-than keeps the earlier entry on a tie. Example: a screen of 1.6
                    // checked against 16:9 (1.778) and 4:3 (1.333) gives differences of 0.178 and
                    // 0.267, so 16:9 is used.
                    if (currentDifference < difference)
                    {
                        difference = currentDifference;
                        closestAspectRatio = settings;
                    }
                }

                transform.localPosition = closestAspectRatio.Position;
                transform.localRotation = closestAspectRatio.Rotation;
                transform.localScale = closestAspectRatio.Scale;
            }
        }
    }
}
