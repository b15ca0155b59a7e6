/*
 * A clickable booklet that shows a subject's preview scene on page pairs. SetSubject picks the
 * preview scene. ShowScene spawns a new page pair from the prefab, loads the scene into it, and
 * flips to it once it has loaded. While a flip is under way, a newer request is parked in
 * _nextScene and shown after the current pair reports that it has opened. State messages turn
 * clicking on in VillageStart and off on leaving Village. While VillageSubject is active, they
 * also subscribe the chosen subject's booklet to game selections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Audio;
using PrideTra.Messages;
using PrideTra.Helpers;

namespace PrideTra
{
public sealed class Booklet : MonoBehaviour, IPointerClickHandler
{
	public              bool            HasGames    { get; private set; }
	public              SubjectName     Subject     { get; private set; }
	
	[SerializeField]
	private             BookletContentLoader        _bookletPagePairPrefab      = null;

	private             BookletContentLoader        _currentPagePair            = null;
	private             BookletContentLoader        _nextPagePair               = null;
	private             Coroutine                   _flipRoutine                = null;
	private             string                      _sceneName                  = string.Empty;
	private             string                      _nextScene                  = string.Empty;
	private             bool                        _isOpening                  = false;
	private             bool                        _isClickable                = false;

	private void Awake()
	{
		// The first page pair is a child already in the scene, and SetSubject force-opens it.
		_currentPagePair = this.SafeGetChildComponent<BookletContentLoader>();

		MessageSystem.AddListener<StateExitMessage>(OnStateExited);
		MessageSystem.AddListener<StateEnterMessage>(OnStateEntered);
		MessageSystem.AddListener<PagePairContentOpenedMessage>(OnPagePairOpenedMessage);
		MessageSystem.AddListener<BookletSelectedMessage>(OnBookletSelectedMessage);
	}

	public void  SetSubject(SubjectName subject)
	{
		Subject = subject;
		_sceneName = SubjectGameMapping.GetSubjectPreview(Subject);
		HasGames = GameFilter.HasGames(subject);

		_currentPagePair.ForceOpen();
	}

	void OnDestroy()
	{
		StopAllCoroutines();

		MessageSystem.RemoveListener<StateExitMessage>(OnStateExited);
		MessageSystem.RemoveListener<StateEnterMessage>(OnStateEntered);
		MessageSystem.RemoveListener<PagePairContentOpenedMessage>(OnPagePairOpenedMessage);
		MessageSystem.RemoveListener<BookletSelectedMessage>(OnBookletSelectedMessage);
		// GameSelectedMessage is normally removed on leaving VillageSubject; removing it here
		// covers destruction while still subscribed.
		MessageSystem.RemoveListener<GameSelectedMessage>(OnGameSelected);
	}

	public void OpenFirstPage()
	{
		// Nothing is shown for a booklet without a preview scene or without games.
		if (!string.IsNullOrEmpty(_sceneName) && HasGames)
		{
			ShowScene(_sceneName);
		}
	}

	#region state events
	private void OnStateEntered(StateEnterMessage message, object sender)
	{
		switch (message.StateName)
		{
			case ElviTraStateName.VillageStart:
				_isClickable = true;
				break;
			case ElviTraStateName.VillageSubject:
				// Only the booklet of the chosen subject reacts; the others keep what they show.
				if (VillageMachine.ChosenSubject == Subject)
				{
					MessageSystem.AddListener<GameSelectedMessage>(OnGameSelected);
					MessageSystem.BroadCastToOthers(new BookletEnteredMessage(), this);
				}
				break;
			default: break;
		}
	}

	private void OnStateExited(StateExitMessage message, object sender)
	{
		switch (message.StateName)
		{
			case ElviTraStateName.Village:
				_isClickable = false;
				break;
			case ElviTraStateName.VillageSubject:
				if (VillageMachine.ChosenSubject == Subject)
				{
					MessageSystem.RemoveListener<GameSelectedMessage>(OnGameSelected);
					_nextScene = string.Empty;
					// Leaving the subject drops any parked scene and returns the booklet to its
					// preview scene.
					ShowScene(_sceneName);
				}
				break;
			default: break;
		}
	}
	#endregion
	#region user events
	private void OnGameSelected(GameSelectedMessage message, object sender)
	{
		ShowScene(message.SelectedGame.Preview);
	}

	private void ShowScene(string sceneName)
	{
		// The broadcast goes out even when the request is only parked or the scene is already on
		// display.
		MessageSystem.BroadCastToAll(new BookletShowingSceneMessage(), this);

		// Only the latest request is kept. For example, if three requests arrive during one flip,
		// only the third is shown afterwards.
		if (_isOpening)
		{
			_nextScene = sceneName;
			return;
		}

		// Asking for the scene already on display does nothing.
		if (_currentPagePair == null || _currentPagePair.ContentSceneName != sceneName)
		{
			_nextPagePair = Instantiate(_bookletPagePairPrefab, this.transform);
			_nextPagePair.LoadScene(sceneName);

			// Unity cannot start a coroutine on an inactive object, so the new pair is loaded but
			// not flipped to.
			if (this.gameObject.activeSelf)
			{
				_flipRoutine = StartCoroutine(DoFlipPage());
			}
		}
	}

	public void Close()
	{
		// An unfinished flip is abandoned: its pending pair is destroyed, and the current pair is
		// forced open before the closing flip starts.
		if (_isOpening)
		{
			if (_flipRoutine != null)
			{
				StopCoroutine(_flipRoutine);
				Destroy(_nextPagePair.gameObject);
				_flipRoutine = null;
			}

			_nextScene = string.Empty;
			_currentPagePair.ForceOpen();
		}

		// This pair loads no scene; the forced flip below does not wait for loading.
		_nextPagePair = Instantiate(_bookletPagePairPrefab, this.transform);
		
		if (this.gameObject.activeSelf)
		{
			_flipRoutine = StartCoroutine(DoFlipPage(true));
		}
	}

	private IEnumerator DoFlipPage(bool force = false)
	{
		// This is cleared only when the new current pair sends PagePairContentOpenedMessage, not
		// at the end of this coroutine.
		_isOpening = true;

		// Waits one frame at a time until the scene has loaded; a forced flip skips the wait.
		while(!_nextPagePair.IsLoaded && !force) { yield return null; }

		_currentPagePair.Close();
		_nextPagePair.Open();

		_currentPagePair = _nextPagePair;
		_nextPagePair = null;
		_flipRoutine = null;
	}

	private void OnPagePairOpenedMessage(PagePairContentOpenedMessage message, object sender)
	{
		// Messages from any other pair, including the outgoing one, are ignored.
		if (sender as BookletContentLoader == _currentPagePair)
		{
			_isOpening = false;
			if (!string.IsNullOrEmpty(_nextScene))
			{
				var sceneName = _nextScene;
				_nextScene = string.Empty;
				ShowScene(sceneName);
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks are ignored mid-flip, outside VillageStart, for booklets without games, and after
		// any booklet has been selected.
		if (_isClickable && HasGames && !_isOpening)
		{
			AudioSourcePool.PlayUserInteraction();
			MessageSystem.BroadCastToAll(new BookletSelectedMessage(this), this);
		}
	}

	private void OnBookletSelectedMessage(BookletSelectedMessage message, object sender)
	{
		// Any selection, including one of another booklet, disables clicking until VillageStart is
		// entered again.
		_isClickable = false;
	}
	#endregion
}
}
