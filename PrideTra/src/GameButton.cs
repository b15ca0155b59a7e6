/*
 * Represents one game in a selection list. The first click selects it and tells the other buttons,
 * which deselect themselves; a second click or GameStartClicked starts the game. Selection is
 * mirrored into the Animator's Selected flag. _gameIsLoading stops repeated clicks from starting
 * the game twice until Show resets it.
 */
using PrideTra.Audio;
using PrideTra.Loca;
using PrideTra.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra
{
	[RequireComponent(typeof(Animator))]
	public class GameButton : MonoBehaviour
	{
		[SerializeField]
		TMP_Text _text;

		[SerializeField]
		Image _gameIcon;

		GameData _gameData;

		Animator _animator;

		bool _isSelected;

		bool _gameIsLoading;

		public void Initialize(GameData game)
		{
			_gameData = game;
			_text.text = TextLocalization.Get(_gameData.Name.ToString());
			_gameIcon.sprite = _gameData.Icon;
		}

		public void Show(bool show)
		{            
			gameObject.SetActive(show);
			_gameIsLoading = false;
		}

		void Awake()
		{
			_animator = GetComponent<Animator>();
			MessageSystem.AddListener<GameSelectedMessage>(OnGameSelected);
		}

		void OnGameSelected(GameSelectedMessage message, object sender)
		{
			SetSelected(false);
		}

		void OnDestroy()
		{
			MessageSystem.RemoveListener<GameSelectedMessage>(OnGameSelected);
		}

		void OnEnable()
		{
			// Reapplies the stored selection to the Animator each time the object becomes active
			// again.
			_animator.SetBool("Selected", _isSelected);
		}

		public void Select()
		{
			// Broadcasts only when not already selected, so clicking a selected button does not
			// deselect the others again. The message goes to others only, so this button keeps its
			// own selection.
			if (!_animator.GetBool("Selected"))
			{
				MessageSystem.BroadCastToOthers(new GameSelectedMessage(_gameData), this);
			}

			SetSelected(true);
		}

		public void DeSelect()
		{
			SetSelected(false);
		}

		public void Clicked()
		{
			AudioSourcePool.PlayUserInteraction();
			MessageSystem.BroadCastToAll(new ButtonPressedMessage(), this);
			if (!_isSelected)
			{
				Select();
			}
			else
			{
				StartGame();
			}
		}

		public void GameStartClicked()
		{
			if (_isSelected)
			{
				StartGame();
			}
		}

		void StartGame()
		{
			if (!_gameIsLoading)
			{
				_gameIsLoading = true;
				ElviTraMaster.StartGame(_gameData);	
			}            
		}

		void SetSelected(bool selected)
		{
			_animator.SetBool("Selected", selected);
			_isSelected = selected;
		}
	}
}
