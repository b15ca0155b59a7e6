/*
 * The top-level machine. It starts in ClosedBook and moves through theme selection and the
 * village, playing a configured timeline and sound for each transition. On Start it plays
 * background music and announces the hub; on destroy it announces leaving. Close-button clicks are
 * passed on to other objects as close requests.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Cinemachine;
using PrideTra.Messages;
using PrideTra.Audio;
using PrideTra.Helpers;

namespace PrideTra
{
public sealed class HUBMachine : AbstractStateMachine<HUBMachine>
{
	[SerializeField]
	private ElviTraDirector _director                       = null;
	[SerializeField]
	private List<StateTransitionAnimationData> _stateTransitionAnimations = null;
	
	protected override List<Type> SupportedStates
	{
		get
		{
			var stateTypes = new List<Type>();
			stateTypes.Add(typeof(ClosedState));
			stateTypes.Add(typeof(ThemeSelectionState));
			stateTypes.Add(typeof(VillageState));

			return stateTypes;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		MessageSystem.AddListener<CloseButtonClickedMessage>(OnCloseButtonClicked);
	}

	private void Start()
	{
		// Loaded by name from a Resources folder.
		var backgroundMusic = Resources.Load<AudioClip>("berenlied_instr");

		MonoSingleton<AudioMixerController>.Instance.PlayBackgroundMusic(backgroundMusic);

		MessageSystem.BroadCastToOthers(new HubEnteredMessage(), this);

		// Entering from Start, after Awake has run, lets listeners registered in Awake receive the
		// first state messages.
		this.EnterState(ElviTraStateName.ClosedBook);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		MessageSystem.BroadCastToOthers(new HubExitedMessage(), this);
		MessageSystem.RemoveListener<CloseButtonClickedMessage>(OnCloseButtonClicked);
	}

	#region event listeners
	private void OnCloseButtonClicked(CloseButtonClickedMessage message, object sender)
	{
		MessageSystem.BroadCastToOthers(new CloseRequestedMessage(), this);
	}
	#endregion
	#region state transition handling
	protected override void PerformTransition(ElviTraStateName from, ElviTraStateName to)
	{
		bool hasFoundAnimation = false;
		// The first entry matching both states is used; an unmatched pair enters the next state at
		// once.
		foreach (var transition in _stateTransitionAnimations)
		{
			if (transition.From == from && transition.To == to)
			{
				hasFoundAnimation = true;
				_director.playableAsset = transition.TimeLine;
				BindCinemachineBrain();

				var audioSourceData = new AudioSourceData();
				audioSourceData.SetToAudioSourceDefaults();
				audioSourceData.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.HubMachineTransitionGroup;
				audioSourceData.clip = transition.AudioClip;

				AudioSourcePool.Play(audioSourceData);

				_director.Play(transition.IsReversed);

				// Entry waits for the timeline's length in seconds. For example, a 2.5-second
				// timeline enters the target 2.5 seconds later.
				GoToNextState((float)_director.duration);
				break;
			}
		}

		if (!hasFoundAnimation)
		{
			this.GoToNextState();
		}                
	}

	/// <summary>
	/// Binds each track that has exactly one output of type CinemachineBrain to the first brain
	/// found in the scene. The loaded asset must be a TimelineAsset.
	/// </summary>
	private void BindCinemachineBrain()
	{
		var cinemachineBrain = UnityEngine.Object.FindObjectOfType<CinemachineBrain>();

		foreach (var track in (_director.playableAsset as TimelineAsset).GetOutputTracks())
		{
			if (track.outputs.Count() == 1)
			{
				if (track.outputs.First().outputTargetType == typeof(CinemachineBrain))
				{
					_director.SetGenericBinding(track, cinemachineBrain);
				}
			}
		}
	}
	#endregion
}
}
