/*
 * A village sub-machine with a start state and a subject state. Selecting a booklet loads its
 * timeline onto the director and announces the booklet's subject. Each transition then plays the
 * loaded timeline and enters the target after its duration. ChosenSubject is static, and booklets
 * compare their own subject against it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Cinemachine;
using PrideTra.Messages;

namespace PrideTra
{
public sealed class VillageMachine : AbstractStateMachine<VillageMachine>
{
	/// <summary>
	/// Static, so it is shared by every instance and survives this machine's destruction.
	/// </summary>
	public static SubjectName ChosenSubject = SubjectName.None;

	[SerializeField]
	private ElviTraDirector _director                       = null;
	[SerializeField]
	private List<BookletTransitionAnimationData> _bookletTransitionAnimations = null;

	protected override List<Type> SupportedStates
	{
		get
		{
			var stateTypes = new List<Type>();
			stateTypes.Add(typeof(VillageStartState));
			stateTypes.Add(typeof(VillageSubjectState));

			return stateTypes;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		MessageSystem.AddListener<BookletSelectedMessage>(OnBookletSelected);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		MessageSystem.RemoveListener<BookletSelectedMessage>(OnBookletSelected);
	}

	#region event listeners
	private void OnBookletSelected(BookletSelectedMessage message, object sender)
	{
		// Every matching entry is applied in list order, so the last match leaves its timeline
		// loaded.
		foreach (var data in _bookletTransitionAnimations)
		{
			if (data.Booklet == message.SelectedBooklet)
			{
				_director.playableAsset = data.TimeLine;
				BindCinemachineBrain();
				MessageSystem.BroadCastToAll(new SubjectSelectedMessage(message.SelectedBooklet.Subject), this);
			}
		}
	}
	#endregion
	#region state transition
	protected override void PerformTransition(ElviTraStateName from, ElviTraStateName to)
	{
		// Leaving VillageStart passes false, and any other origin passes true, so the two
		// directions give the loaded timeline opposite flags.
		_director.Play(from != ElviTraStateName.VillageStart);

		GoToNextState((float)_director.duration);
	}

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

	/// <summary>
	/// Public access to EnterState, which enters at once and does not exit the current state first.
	/// </summary>
	public void GoToState(ElviTraStateName stateName)
	{
		EnterState(stateName);
	}
}
}
