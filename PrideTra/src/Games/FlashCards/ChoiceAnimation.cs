/*
 * Triggers a hare or snail animation on the assigned Animator each time a game speed is chosen,
 * listening from Awake until OnDestroy.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	/// <summary>
	/// Plays the hare or snail animation that matches the chosen speed.
	/// </summary>
	public sealed class ChoiceAnimation : MonoBehaviour
	{
		/// <summary>
		/// Hashed once, so each trigger call skips the string lookup.
		/// </summary>
		private static readonly int _fastHash = Animator.StringToHash("Hare");
		private static readonly int _slowHash = Animator.StringToHash("Snail");

		[SerializeField] private Animator _animator;

		private void Awake()
		{
			MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
		}

		private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
		{
			// Any speed other than SLOW plays the hare.
			_animator.SetTrigger(message.SpeedName == SpeedName.SLOW ? _slowHash : _fastHash);
		}
	}
}
