/*
 * Animates the rescue team in the kitten game. Awake splits the climb to _endDestinationY into one
 * equal step per exercise, and each balloon that arrives raises the team by one step. Starting an
 * exercise shows its question on the bear and the mole and stores its audio. The audio plays once
 * the intro has ended, and again on a click while a question is showing. A correct answer hides
 * the question and re-anchors the sending balloon anchor onto this team.
 */
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.KittenRescue
{
	public sealed class RescueTeam : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField] private float _endDestinationY = 4f;
		[SerializeField] private float _riseDuration = 2f;
		[SerializeField] private float _hoverSpeed = 1f;
		[SerializeField] private float _hoverVerticalStrength = .06f;
		[SerializeField] private float _hoverHorizontalStrength = .04f;
		[SerializeField] private Transform _balloonAnchor;
		[SerializeField] private Transform _hoverChild;
		[SerializeField] private AnimationCurve _riseCurve;

		private Bear _bear;
		private Mole _mole;

		private float _riseDelta;

		private AudioClip _audio;

		private bool _introEnded;
		private bool _areShowing;

		private void Awake()
		{
			_bear = this.SafeGetChildComponent<Bear>();
			_mole = this.SafeGetChildComponent<Mole>();

			// The step uses the position at Awake time: from y 0 with the default target 4 and ten
			// exercises, each rise is 0.4, so ten relative rises end at the target.
			_riseDelta = (_endDestinationY - transform.position.y) / KittenRescueController.NbExercises;

			MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectBalloonClickedMessage);
			MessageSystem.AddListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
			MessageSystem.AddListener<IntroSequenceEndedMessage>(OnIntroEnded);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectBalloonClickedMessage);
			MessageSystem.RemoveListener<BalloonArrivedAtRescueTeamMessage>(OnBalloonArrivedAtRescueTeam);
			MessageSystem.RemoveListener<IntroSequenceEndedMessage>(OnIntroEnded);
		}

		private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
		{
			_bear.ShowQuestion(message.Exercise.Question);
			_mole.ShowQuestion(message.Exercise.Question);

			_audio = message.Exercise.Question.Audio;

			_areShowing = true;

			// Before the intro ends, the audio is only stored; OnIntroEnded plays it later.
			if(_introEnded)
			{
				PlayAudio();
			}
		}

		private void OnCorrectBalloonClickedMessage(CorrectAnswerGivenMessage message, object sender)
		{
			_bear.HideQuestion();
			_mole.HideQuestion();

			// Clearing this flag stops clicks from replaying the question after it is answered.
			_areShowing = false;

			(sender as BalloonAnchor).MoveAndReAnchor(_balloonAnchor);
		}

		private void OnBalloonArrivedAtRescueTeam(BalloonArrivedAtRescueTeamMessage message, object sender)
		{
			Rise();
		}

		private void Rise()
		{
			// SetRelative turns the Y value into an offset from the current position, so each call
			// adds one step; completion is announced to the other listeners.
			transform
				.DOMoveY(_riseDelta, _riseDuration)
				.SetRelative()
				.SetEase(_riseCurve)
				.OnComplete(() => { MessageSystem.BroadCastToOthers(new RescueTeamRiseCompleteMessage(), this); });
		}

		private void Update()
		{
			var v = Mathf.Sin(Time.time * _hoverSpeed) * _hoverVerticalStrength;
			// The Perlin value, roughly 0 to 1, is remapped to about -1 to 1 and sampled at a
			// fifth of the hover speed, so the sideways drift is slower and less regular than the
			// vertical sine.
			var h = ((Mathf.PerlinNoise(0f, Time.time * _hoverSpeed * .2f) * 2) - 1) * _hoverHorizontalStrength;

			// Only the child is moved, so the hover offset never conflicts with the rise tween on
			// this transform.
			_hoverChild.transform.localPosition = new Vector3(h, v, 0f);
		}

		private void PlayAudio()
		{
			var data = new AudioSourceData();
			data.SetToMB20Voice();
			data.clip = _audio;

			AudioSourcePool.Play(data, new ActivationParams { isOnSoloTrack = true });
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// A click replays the audio only between an exercise starting and its correct answer.
			if(_areShowing)
			{
				AudioSourcePool.PlayUserInteraction();
				PlayAudio();
			}
		}

		private void OnIntroEnded(IntroSequenceEndedMessage message, object sender)
		{
			_introEnded = true;
			PlayAudio();
		}
	}
}
