/*
 * Singleton that builds the shared UI from a Resources prefab and turns broadcast messages into a
 * UIState for UIView. Ordinary messages set the current state, while message-box queue messages
 * set an override that wins over it while active; every change re-renders the view at once through
 * DesiredState. Listeners are added in Init and removed in OnDestroy with the same method groups,
 * which compare equal in MessageSystem.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.Games;
using UnityEngine;

namespace PrideTra.UI
{
	public sealed class UIController : MonoSingleton<UIController>
	{
		private static readonly string PathToUI = "UIController";

		private UIState _currentState           = UIState.ClosedBook;
		private UIState _overwriteState         = UIState.None;
		/// <summary>
		/// Example: with current InGame and override MessageBox, the result is MessageBox; when the
		/// queue ends the override returns to None and InGame shows again, including any SetState
		/// made in the meantime.
		/// </summary>
		private UIState DesiredState            => _overwriteState != UIState.None ? _overwriteState : _currentState;
		private RectTransform _uiRoot           = null;
		private UIView _view                    = null;

		private SubjectTitle _subjectTitle;

		public ProgressBar ProgressBar => _view.ProgressBar;

		public override void Init()
		{
			base.Init();

			GameObject uiViewObject = Instantiate(Resources.Load<GameObject>(PathToUI));
			uiViewObject.transform.SetParent(transform);

			// OnSubjectSelected tolerates this being null.
			_subjectTitle = this.SafeGetChildComponent<SubjectTitle>(true);

            _view = uiViewObject.GetComponent<UIView>();
			_uiRoot = uiViewObject.GetComponent<RectTransform>();

			// Renders the initial ClosedBook state before any message arrives; _view must already
			// be assigned at this point.
			_view.UpdateView(DesiredState);

			MessageSystem.AddListener<StateEnterMessage>(OnStateEntered);
			MessageSystem.AddListener<GameInitializedMessage>(OnGameInitialized);
			MessageSystem.AddListener<BackButtonClickedMessage>(OnBackButtonClicked);
			MessageSystem.AddListener<SubjectSelectedMessage>(OnSubjectSelected);
			MessageSystem.AddListener<MessageBoxQueueStartedMessage>(OnMessageBoxQueueStartedMessage);
			MessageSystem.AddListener<MessageBoxQueueEndedMessage>(OnMessageBoxQueueEndedMessage);
			MessageSystem.AddListener<SceneLoadStartedMessage>(OnSceneLoadStarted);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<StateEnterMessage>(OnStateEntered);
			MessageSystem.RemoveListener<GameInitializedMessage>(OnGameInitialized);
			MessageSystem.RemoveListener<BackButtonClickedMessage>(OnBackButtonClicked);
			MessageSystem.RemoveListener<SubjectSelectedMessage>(OnSubjectSelected);
			MessageSystem.RemoveListener<MessageBoxQueueStartedMessage>(OnMessageBoxQueueStartedMessage);
			MessageSystem.RemoveListener<MessageBoxQueueEndedMessage>(OnMessageBoxQueueEndedMessage);
			MessageSystem.RemoveListener<SceneLoadStartedMessage>(OnSceneLoadStarted);
		}

		private void OnStateEntered(StateEnterMessage message, object sender)
		{
			switch(message.StateName)
			{
				case ElviTraStateName.ClosedBook: 
					SetState(UIState.ClosedBook);
				break;

				case ElviTraStateName.ThemeSelection: 
					SetState(UIState.ThemeSelection);
				break;

				case ElviTraStateName.VillageStart: 
					SetState(UIState.Village);
				break;

				case ElviTraStateName.VillageSubject: 
					SetState(UIState.GameSelection);
				break;

                // Other state names leave the UI as it is.
                default:
					return;
			}
		}

		private void OnGameInitialized(GameInitializedMessage message, object sender)
		{
			SetState(UIState.InGame);
		}

		private void OnBackButtonClicked(BackButtonClickedMessage message, object sender)
		{
			SetState(UIState.Transition);
		}

		private void OnSubjectSelected(SubjectSelectedMessage message, object sender)
		{
			if(_subjectTitle != null)
			{
				_subjectTitle.SetSubject(message.SelectedSubject);
			}

			SetState(UIState.Transition);
		}

		private void OnMessageBoxQueueStartedMessage(MessageBoxQueueStartedMessage message, object sender)
		{
			// UIView has no case for MessageBox, so all of its elements hide while a queue runs.
			OverwriteState(UIState.MessageBox);
		}

		private void OnMessageBoxQueueEndedMessage(MessageBoxQueueEndedMessage message, object sender)
		{
			OverwriteState(UIState.None);
		}

		private void OnSceneLoadStarted(SceneLoadStartedMessage message, object sender)
		{
			// UIView has no case for Loading, so every element it manages is hidden while a scene
			// loads.
			SetState(UIState.Loading);
		}

		public void AddUIElement(RectTransform uiElement)
		{
			// SetParent keeps the world transform by default, which changes localScale under a
			// scaled canvas, so the scale is reset to one.
			uiElement.SetParent(_uiRoot);
			uiElement.localScale = Vector3.one;
		}

		private void SetState(UIState state)
		{
			_currentState = state;
			// Written to _currentState even during a message-box override; the view keeps showing
			// the override until it clears.
			_view.UpdateView(DesiredState);
		}

		private void OverwriteState(UIState state)
		{
			_overwriteState = state;
			_view.UpdateView(DesiredState);
		}
	}
}
