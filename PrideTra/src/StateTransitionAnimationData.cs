/*
 * An inspector-editable description of one hub transition: the from/to pair it matches, the
 * timeline and sound to play, and the flag passed to the director's Play. HUBMachine uses the
 * first entry that matches both states.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra
{
[System.Serializable]
public sealed class StateTransitionAnimationData
{
	public   ElviTraStateName From { get => _from; set => _from = value; }
	public   ElviTraStateName To => _to;
	public   PlayableAsset   TimeLine => _timeline;
	public   bool            IsReversed => _isReversed;
	public   AudioClip       AudioClip => _audioClip;

	[SerializeField]
	private  ElviTraStateName    _from               = ElviTraStateName.None;
	[SerializeField]
	private  ElviTraStateName    _to                 = ElviTraStateName.None;
	[SerializeField]
	private  PlayableAsset   _timeline           = null;
	[SerializeField]
	private  bool            _isReversed         = false;
	[SerializeField]
	private  AudioClip       _audioClip          = null;
}
}
