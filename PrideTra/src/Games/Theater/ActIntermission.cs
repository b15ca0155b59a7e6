/*
 * Drives the theater's between-act board sequences on a PlayableDirector, led by messages. A game
 * start plays the title sequence for act 0. A finished photographer plays the conclusion sequence
 * for the act it reports. OnPhotographBoardUp either plays the next act's title or, after act 2,
 * stops the director and broadcasts ActIntermissionDoneMessage. actIndex is the state shared
 * between these steps. It is set by OnPhotographerDone and read when deciding what follows.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Playables;
using PrideTra.Helpers;
using PrideTra.Loca;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(PlayableDirector))]
    public class ActIntermission : MonoBehaviour 
    {
        #region Unity methods
        void Awake()
        {
            _director = GetComponent<PlayableDirector>();
            MessageSystem.AddListener<PhotographerDoneMessage>(OnPhotographerDone);
            MessageSystem.AddListener<GameStartedMessage>(OnGameStarted);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<PhotographerDoneMessage>(OnPhotographerDone);
            MessageSystem.RemoveListener<GameStartedMessage>(OnGameStarted);
        }
        #endregion

        #region Private Methods
        private void PlaySequence(PlayableAsset sequence)
        {
            // Assigning the asset and then resetting time to 0 makes a sequence that is played
            // again start from its beginning rather than from where it last stopped.
            _director.playableAsset = sequence;
            _director.time = 0;
            _director.Play();
        }

        private void OnGameStarted(GameStartedMessage message, object sender)
        {
            PlayTitleSequence(0);
        }

        private void OnPhotographerDone(PhotographerDoneMessage message, object sender)
        {
            // The act number is stored so the next board decision knows which act just ended; it
            // also indexes _actMaterials, which therefore needs an entry for every act value
            // received.
            actIndex = message.Act;
            _pictureRenderer.sharedMaterial = _actMaterials[actIndex];

            // The key is built from the act number, so act 1 gives "theater_act1board", the same
            // key PlayTitleSequence builds for that act.
            _intermissionBoardText.text = TextLocalization.Get("theater_act" + actIndex.ToString() + "board");

            PlaySequence(_conclusionSequence);
            MessageSystem.BroadCastToOthers(new DroppingConclusionBoardMessage(actIndex), this);
        }

        private void OnPhotographBoardUp()
        {
            // Act 2 is treated as the last act, so acts 0 and 1 lead to the next act's title and
            // act 2 ends the intermission.
            if (actIndex == 2)// end of game
            {
                _director.Stop();
                MessageSystem.BroadCastToOthers(new ActIntermissionDoneMessage(), this);
            }
            else
            {
                PlayTitleSequence(actIndex + 1);
            }
        }

        private void PlayTitleSequence(int act)
        {
            // The same key picks both the localized board text and the audio clip, so act 0 looks
            // up "theater_act0board" for each.
            string audioKey = "theater_act" + act.ToString() + "board";
            _intermissionBoardText.text = TextLocalization.Get(audioKey);

            CopyAudioProvider.PlayAudioClipByKey(audioKey);
            
            PlaySequence(_titleSequence);
            MessageSystem.BroadCastToOthers(new DroppingActBoardMessage(act), this);
        }

        private void OnActIntermissionDone()
        {
            _director.Stop();
            MessageSystem.BroadCastToOthers(new ActIntermissionDoneMessage(), this);
        }
        #endregion

        #region Fields
        [SerializeField]
        private PlayableAsset _titleSequence;

        [SerializeField]
        private PlayableAsset _conclusionSequence;

        [SerializeField]
        private Renderer _pictureRenderer;

        [SerializeField]
        private Text _intermissionBoardText;

        [SerializeField]
        private Material[] _actMaterials;

        private PlayableDirector _director;

        private int actIndex = 0;
        #endregion
    }
}
