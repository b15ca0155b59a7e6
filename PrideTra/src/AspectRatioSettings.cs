/*
 * Asset holding the list of aspect-ratio entries that AspectRatioAdaptingCamera searches in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra
{
    [CreateAssetMenu(menuName = "Aspect Ratio Settings")]
    public class AspectRatioSettings : ScriptableObject
    {
        public List<AspectRatioAdaptingCameraSettings> Settings;
    }
}
