/*
 * An inspector-editable pairing of a booklet with the timeline that VillageMachine loads when that
 * booklet is selected.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra
{
[System.Serializable]
public sealed class BookletTransitionAnimationData
{
	public   Booklet Booklet { get => _booklet; set => _booklet = value; }
	public   PlayableAsset TimeLine => _timeline;

	[SerializeField]
	private  Booklet         _booklet            = null;
	[SerializeField]
	private  PlayableAsset   _timeline           = null;
}
}
