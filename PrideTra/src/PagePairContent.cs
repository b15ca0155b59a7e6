/*
 * Holds a timeline length in frames, which BaseContentLoader divides by the timeline frame rate.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra
{
	[RequireComponent(typeof(PlayableDirector))]
	public class PagePairContent : MonoBehaviour
	{
		[SerializeField] private float _frameDuration;
		
		public float FrameDuration	{ get { return _frameDuration; } }
	}
}
