/*
 * Writes the text of VersionInfo.Version into the required Text component on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Helpers
{
    [RequireComponent(typeof(Text))]
    public class InGameVersion : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<Text>().text = VersionInfo.Version.ToString();
        }
    }
}
