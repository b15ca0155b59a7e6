/*
 * Runs one active state at a time. Awake creates and initializes one instance per supported type.
 * Update ticks the current state and, when that state has requested a next one, exits it and calls
 * PerformTransition. Subclasses override PerformTransition to delay entry, for example while an
 * animation plays. The pending target waits in _nextState until GoToNextState enters it, either
 * now or after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra
{
public abstract class AbstractStateMachine<T> : MonoBehaviour where T : AbstractStateMachine<T>
{
	protected AbstractElviTraState<T> _currentState           = null;
	private     ElviTraStateName            _nextState              = ElviTraStateName.None;

	protected abstract List<Type> SupportedStates { get; }

	protected readonly List<AbstractElviTraState<T>> _states = new List<AbstractElviTraState<T>>();

	protected virtual void Awake()
	{
		foreach (var t in SupportedStates)
		{
			// Each type needs a public parameterless constructor and must derive from
			// AbstractElviTraState<T>, or the cast gives null and Initialize fails.
			var stateObj = Activator.CreateInstance(t) as AbstractElviTraState<T>;
			_states.Add(stateObj);

			stateObj.Initialize(this as T);
		}
	}

	protected void EnterState(ElviTraStateName stateName)
	{
		// None means leave the current state without entering another.
		if (stateName != ElviTraStateName.None)
		{
			bool stateFound = false;
			foreach (var s in _states)
			{
				// The first state with a matching name wins, so any later state with the same name
				// is never entered.
				if (s.StateName == stateName)
				{
					_currentState = s;
					_currentState.Enter();
					stateFound = true;
					break;
				}
			}

			if (!stateFound)
			{
				Debug.LogErrorFormat("Statemachine trying to go to unknown state {0}", stateName.ToString());
			}
		}
		else
		{
			if (_currentState != null)
			{
				_currentState.Exit();
				_currentState = null;
			}
		}
	}

	private void Update()
	{
		OnUpdate();

		if (_currentState != null)
		{
			_currentState.Update();

			if (_currentState.NextState != ElviTraStateName.None)
			{
				var current = _currentState.StateName;
				// The target is read before Exit, because Exit resets the state's NextState to
				// None.
				_nextState = _currentState.NextState;

				_currentState.Exit();
				// From here until the delayed entry, _currentState is null, so Update ticks no
				// state during a transition delay.
				_currentState = null;

				PerformTransition(current, _nextState);
			}
		}
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void PerformTransition(ElviTraStateName from, ElviTraStateName to)
	{
		GoToNextState();
	}

	protected void GoToNextState(float delay = 0)
	{
		// A delay of exactly 0 enters in this frame. A delay of 1.5 enters 1.5 seconds later
		// through the coroutine.
		if (delay == 0)
		{
			EnterState(_nextState);
			_nextState = ElviTraStateName.None;
		}
		else
		{
			StartCoroutine(DoGoToNextState(delay));
		}
	}

	private IEnumerator DoGoToNextState(float delay)
	{
		yield return new WaitForSeconds(delay);
		// _nextState is read when the wait ends, not when it starts.
		EnterState(_nextState);
		_nextState = ElviTraStateName.None;
	}

	protected virtual void OnDestroy()
	{
		foreach (var s in _states)
		{
			s.Destroy();
		}

		_currentState = null;
	}
}
}
