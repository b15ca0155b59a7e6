/*
 * Plays one configured clip for each end-sequence signal. Each public handler passes its own clip
 * and volume to Play. Play builds a fresh effect-preset AudioSourceData and hands it to the shared
 * audio source pool.
 */
using PrideTra.Audio;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	public class EndSequenceAudioHandler : MonoBehaviour
	{
		[SerializeField] private AudioClip _showDrawingClip;
		[SerializeField, Range(0f, 1f)] private float _showDrawingVolume;
		[SerializeField] private AudioClip _molClip;
		[SerializeField, Range(0f, 1f)] private float _molVolume;
		[SerializeField] private AudioClip _beerClip;
		[SerializeField, Range(0f, 1f)] private float _beerVolume;
		[SerializeField] private AudioClip _tomClip;
		[SerializeField, Range(0f, 1f)] private float _tomVolume;
		[SerializeField] private AudioClip _catClip;
		[SerializeField, Range(0f, 1f)] private float _catVolume;

		public void OnDrawingShowSignalReceived()
		{
			Play(_showDrawingClip, _showDrawingVolume);
		}

		public void OnBeerSignalReceived()
		{
			Play(_beerClip, _beerVolume);
		}

		public void OnMolSignalReceived()
		{
			Play(_molClip, _molVolume);
		}

		public void OnTomSignalReceived()
		{
			Play(_tomClip, _tomVolume);
		}

		public void OnCatSignalReceived()
		{
			Play(_catClip, _catVolume);
		}

		private void Play(AudioClip clip, float volume)
		{
			var data = new AudioSourceData();
			// The preset is applied first, so the clip and volume assigned after it override
			// anything the preset sets.
			data.SetToMB20Effect();
			data.clip = clip;
			data.volume = volume;

			AudioSourcePool.Play(data);
		}
	}
}
