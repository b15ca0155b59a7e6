/*
 * Runs one answer slot of the throw game, using a board, a projectile, a mole and confetti found
 * among its children. SetAnswer loads an image and raises the board. A tap on its board or
 * projectile reports ThrowGameAnsweredMessage, and ShowFeedback then throws the projectile.
 * Animation messages from its own projectile twist the board, with confetti and a mole jump, for a
 * correct answer, or wobble it for a wrong one. Each path ends by sending
 * AnswerFeedbackAnimationEnded. Two flags, changed by messages that every setup hears, keep
 * answers locked while any feedback plays.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ThrowGame
{
	public sealed class AnswerSetup : MonoBehaviour
	{
		private WoodBoard _woodBoard;
		private Projectile _projectile;
		private ConfettiLauncher _confetti;
		private Mole _mole;

		/// <summary>
		/// _canBeChosen gates taps. It goes false when any setup's feedback starts and becomes true
		/// again only for setups that were not tapped. _hasBeenChosen marks the tapped setup, so
		/// its thrown projectile is reset on the next SetAnswer.
		/// </summary>
		private bool _isCorrectAnswer;
		private bool _hasBeenChosen;
		private bool _canBeChosen = true;

		private void Awake()
		{
			_woodBoard = GetComponentInChildren<WoodBoard>();
			_projectile = GetComponentInChildren<Projectile>();
			_mole = GetComponentInChildren<Mole>();
			_confetti = GetComponentInChildren<ConfettiLauncher>();

			if (_woodBoard == null || _projectile == null || _mole == null || _confetti == null)
			{
				Debug.LogErrorFormat(
					"Answer setup isn't correctly setup. woodboard: {0}, projectile: {1}, mole: {2}, confetti: {3}",
					_woodBoard, _projectile, _mole, _confetti);
			}

			// The second argument ties each of these listeners to this setup's own board or
			// projectile, so clicks and animations of sibling setups do not reach these handlers.
			MessageSystem.AddListener<WoodBoardClickedMessage>(OnAnswerClicked, _woodBoard);
			MessageSystem.AddListener<ProjectileClickedMessage>(OnAnswerClicked, _projectile);

			MessageSystem.AddListener<AnswerFeedbackAnimationStarted>(OnAnswerFeedbackAnimationStarted);
			MessageSystem.AddListener<AnswerFeedbackAnimationEnded>(OnAnswerFeedbackAnimationEnded);
			MessageSystem.AddListener<AllExercisesCompletedMessage>(OnGameEnded);

			MessageSystem.AddListener<ProjectileHitsBoardMessage>(OnProjectileHitsBoard, _projectile);
			MessageSystem.AddListener<ProjectileLandedMessage>(OnProjetctileLanded, _projectile);
			MessageSystem.AddListener<BoardTwistEndedMessage>(OnBoardTwistEnded, _woodBoard);
			MessageSystem.AddListener<CorrectBoardWasHitMessage>(OnCorrectBoardWasHit);
		}

		public void SetAnswer(Texture2D answerImage, bool isCorrect)
		{
			_isCorrectAnswer = isCorrect;
			_canBeChosen = true;

			// Only a projectile that was thrown needs resetting; setups that were not tapped keep
			// theirs as they are.
			if (_hasBeenChosen)
			{
				_projectile.Reset();
			}

			_hasBeenChosen = false;

			_woodBoard.SetSupportImage(answerImage);
			_woodBoard.Rise();
		}

		private void OnAnswerClicked(IMessage message, object sender)
		{
			// Taps are ignored while any setup's feedback plays and after the game ends.
			if (_canBeChosen)
			{
				_hasBeenChosen = true;
				MessageSystem.BroadCastToOthers(new ThrowGameAnsweredMessage(_isCorrectAnswer), this);
			}
		}

		private void OnAnswerFeedbackAnimationStarted(AnswerFeedbackAnimationStarted message, object sender)
		{
			_canBeChosen = false;
		}

		private void OnAnswerFeedbackAnimationEnded(AnswerFeedbackAnimationEnded message, object sender)
		{
			// The chosen setup stays locked after its own feedback until SetAnswer starts the next
			// exercise.
			if (!_hasBeenChosen)
			{
				_canBeChosen = true;
			}
		}

		public void ShowFeedback()
		{
			// Sent to all, this setup included, so every setup locks before the throw begins.
			MessageSystem.BroadCastToAll(new AnswerFeedbackAnimationStarted(), this);
			_projectile.Throw();
		}

		private void OnProjectileHitsBoard(ProjectileHitsBoardMessage message, object sender)
		{
			// A correct hit ends its feedback when the board's twist finishes. A wrong hit ends
			// its feedback when the projectile lands.
			if (_isCorrectAnswer)
			{
				_woodBoard.Twist();
				_confetti.LaunchConfetti();
				MessageSystem.BroadCastToOthers(new CorrectBoardWasHitMessage(), this);
			}
			else
			{
				_woodBoard.Wobble();
			}
		}

		private void OnProjetctileLanded(ProjectileLandedMessage message, object sender)
		{
			if (_isCorrectAnswer)
			{
				_mole.Jump();
			}
			else
			{
				MessageSystem.BroadCastToOthers(new AnswerFeedbackAnimationEnded(), this);
			}
		}

		private void OnBoardTwistEnded(BoardTwistEndedMessage message, object sender)
		{
			MessageSystem.BroadCastToOthers(new AnswerFeedbackAnimationEnded(), this);
		}

		private void OnCorrectBoardWasHit(CorrectBoardWasHitMessage message, object sender)
		{
			// Registered without a sender filter, so a correct hit reported by any setup drops
			// this board.
			_woodBoard.Fall();
		}

		private void OnGameEnded(AllExercisesCompletedMessage message, object sender)
		{
			_canBeChosen = false;
			_woodBoard.Fall();
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<WoodBoardClickedMessage>(OnAnswerClicked, _woodBoard);
			MessageSystem.RemoveListener<ProjectileClickedMessage>(OnAnswerClicked, _projectile);

			MessageSystem.RemoveListener<AnswerFeedbackAnimationStarted>(OnAnswerFeedbackAnimationStarted);
			MessageSystem.RemoveListener<AnswerFeedbackAnimationEnded>(OnAnswerFeedbackAnimationEnded);
			MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnGameEnded);

			MessageSystem.RemoveListener<ProjectileHitsBoardMessage>(OnProjectileHitsBoard, _projectile);
			MessageSystem.RemoveListener<ProjectileLandedMessage>(OnProjetctileLanded, _projectile);
			MessageSystem.RemoveListener<BoardTwistEndedMessage>(OnBoardTwistEnded, _woodBoard);
			MessageSystem.RemoveListener<CorrectBoardWasHitMessage>(OnCorrectBoardWasHit);
		}
	}
}
