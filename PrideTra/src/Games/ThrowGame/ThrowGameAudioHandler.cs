/*
 * Plays the throw game's sound effects in answer to messages. When feedback starts, it plays a
 * throw sound and a whistle. A board wobble plays a hit sound. A correct hit plays a win clip and,
 * after a delay, a mole call. It overrides the base class's AddListeners and RemoveListeners hooks
 * and builds each sound with the base GetAudioData and GetPitchVariation.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.ThrowGame
{
    public class ThrowGameAudioHandler : BaseAudioHandler
    {
	    /// <summary>
	    /// These volumes are set on the clip data before playing; the board-hit sound keeps
	    /// whatever volume GetAudioData gives it.
	    /// </summary>
	    [SerializeField] [Range(0f, 1f)] private float _throwVolume = 0.5f;
	    [SerializeField] [Range(0f, 1f)] private float _whistleVolume = 0.6f;

	    [SerializeField] [Range(0f, 1f)] private float _winClipVolume = 0.6f;
	    [SerializeField] [Range(0f, 1f)] private float _moleWinCallVolume = 0.6f;
	    /// <summary>
	    /// Seconds between the start of the win clip and the mole call.
	    /// </summary>
	    [SerializeField] private float _positiveMoleCallWaitTime = 0.6f;

        [SerializeField] private AudioClip[] onThrowClips;
        [SerializeField] private AudioClip[] whistleClips;
        [SerializeField] private AudioClip onBoardHitClip;
        [SerializeField] private AudioClip winClip;

        [SerializeField] private AudioClip[] _moleWinCalls;
        /// <summary>
        /// Hands out mole calls through Next. It is built in Awake, after the base Awake has run.
        /// </summary>
        private Playlist<AudioClip> _moleWinCallPlaylist;

        protected override void Awake()
        {
            base.Awake();
            _moleWinCallPlaylist = new Playlist<AudioClip>(_moleWinCalls);
        }

        protected override void AddListeners()
        {
            MessageSystem.AddListener<AnswerFeedbackAnimationStarted>(OnThrow);
            MessageSystem.AddListener<BoardWobbleMessage>(OnBoardWobble);
            MessageSystem.AddListener<CorrectBoardWasHitMessage>(OnCorrectBoard);
        }

        protected override void RemoveListeners()
        {
            MessageSystem.RemoveListener<AnswerFeedbackAnimationStarted>(OnThrow);
            MessageSystem.RemoveListener<BoardWobbleMessage>(OnBoardWobble);
            MessageSystem.RemoveListener<CorrectBoardWasHitMessage>(OnCorrectBoard);
        }

        private void OnThrow(IMessage message, object sender)
        {
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length
            // - 1 can be picked; an empty array throws here.
            var clip = onThrowClips[Random.Range(0, onThrowClips.Length)];
            var data = GetAudioData(clip, GetPitchVariation());
            data.volume = _throwVolume;
            AudioSourcePool.Play(data);

            clip = whistleClips[Random.Range(0, whistleClips.Length)];
            data = GetAudioData(clip, GetPitchVariation());
            data.volume = _whistleVolume;
            AudioSourcePool.Play(data);
        }

        private void OnBoardWobble(IMessage message, object sender)
        {
            var data = GetAudioData(onBoardHitClip, GetPitchVariation());
            AudioSourcePool.Play(data);
        }

        private void OnCorrectBoard(IMessage message, object sender)
        {
            StartCoroutine(DoPlayWinAudio());
        }

        private IEnumerator DoPlayWinAudio()
        {
            // The win sounds use pitch 1, without the variation that the throw and hit sounds get.
            var source = GetAudioData(winClip, 1f);
            source.volume = _winClipVolume;
            AudioSourcePool.Play(source);

            // Yielding inside the coroutine delays the mole call by _positiveMoleCallWaitTime (0.6
            // s by default) without holding up the message that triggered it.
            yield return new WaitForSeconds(_positiveMoleCallWaitTime);

            source = GetAudioData(_moleWinCallPlaylist.Next(), 1f);
            source.volume = _moleWinCallVolume;
            AudioSourcePool.Play(source);
        }
    }
}
