/*
 * Asset listing the localization CSV files that TextLocalization.Init loads from Resources.
 */
using UnityEngine;

namespace PrideTra.Loca
{
    [CreateAssetMenu]
    public class TextLocalizationFiles : ScriptableObject
    {
        public TextAsset[] files;
    }
}
