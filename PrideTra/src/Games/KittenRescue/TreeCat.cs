/*
 * Plays reactions on the required Animator in response to kitten-rescue messages. A balloon
 * reaching the rescue team fires the singing trigger, and a wrong answer fires the disappointment
 * trigger. The listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
	[RequireComponent(typeof(Animator))]
	public class TreeCat : MonoBehaviour
	{
		private Animator _animator;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			Messages.MessageSystem.AddListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
			Messages.MessageSystem.AddListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven);
		}

		private void OnDestroy()
		{
			Messages.MessageSystem.RemoveListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
			Messages.MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnWrongAnswerGiven);
		}

		private void OnBalloonArrivedAtRescueTeam(BalloonArrivedAtRescueTeamMessage message, object sender)
		{
			_animator.SetTrigger("singing");
		}

		private void OnWrongAnswerGiven(WrongAnswerGivenMessage message, object sender)
		{
			// Trigger names must match the Animator's parameter names exactly, character for
			// character.
			_animator.SetTrigger("dissapointed");
		}
	}
}
