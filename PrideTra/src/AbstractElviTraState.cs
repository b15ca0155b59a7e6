/*
 * A state base class for a machine of type T. The machine calls Initialize once, then Enter,
 * Update every frame, and Exit. A state asks to leave by recording a next state, which the machine
 * reads after Update. Enter and Exit broadcast messages so other objects can react.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Messages;

namespace PrideTra
{
public abstract class AbstractElviTraState<T> where T : AbstractStateMachine<T>
{
	public abstract ElviTraStateName StateName { get; }
	public ElviTraStateName NextState => _nextState;
	private bool IsActive { get; set; }
	protected T StateMachine { get; private set; }


	private ElviTraStateName _nextState = ElviTraStateName.None;

	public void Initialize(T stateMachine)
	{
		this.StateMachine = stateMachine;
		this.OnInitialize();
	}

	public void Enter()
	{
		MessageSystem.BroadCastToOthers(new StateEnterMessage(StateName), this);
		IsActive = true;
		this.OnEnter();
	}

	public void Update()
	{
		this.OnUpdate();
	}

	protected void GoToState(ElviTraStateName stateName)
	{
		// This only records the request. The machine acts on it after this frame's Update, so the
		// state keeps running until then.
		_nextState = stateName;
	}

	public void Exit()
	{
		MessageSystem.BroadCastToOthers(new StateExitMessage(StateName), this);
		// Cleared so that a re-entered state does not leave again at once.
		_nextState = ElviTraStateName.None;
		IsActive = false;
		this.OnExit();
	}

	public void Destroy()
	{
		// Exit runs only for an active state, so destroying a state that is not current broadcasts
		// no exit message.
		if(IsActive)
		{
			this.Exit();
		}
		OnDestroy();
	}

	#region Events
	protected virtual void OnExit()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnInitialize()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void OnPointerDown(PointerEventData eventData) { }
	public virtual void OnPointerUp(PointerEventData eventData) { }
	#endregion
}
}
