/*
 * Starts the serialized clip as background music through AudioMixerController when Start runs.
 */
using UnityEngine;

namespace PrideTra.Audio
{
    public class BackgroundMusicPlayer : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _music;

        void Start()
        {
            AudioMixerController.Instance.PlayBackgroundMusic(_music);
        }
    }
}
