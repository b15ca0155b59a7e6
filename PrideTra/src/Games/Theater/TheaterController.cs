/*
 * Runs the theater game's act sequence through message broadcasts. LoadContent must run before
 * StartGame, which sets the act to -1 and announces the provider's exercise. Each
 * intermission-done message advances the act and the progress bar up to act 2; the next one starts
 * the story recap instead. The recap cutscene's end becomes a recap-completed broadcast, the Next
 * button passes the current act to the photograph sequence, and the end button reports game
 * completion. Listeners are added in InitGame and removed in OnDestroy and EndGame.
 */
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;

namespace PrideTra.Games.Theater
{
    public class TheaterController : BaseGame
    {
        /// <summary>
        /// Must match the cutscene identifier reported when the recap cutscene ends.
        /// </summary>
        private static readonly string _RecapStoryCutsceneIdentifier = "RecapStory";
        
        public override GameNames GameName => GameNames.Theater;
        /// <summary>
        /// Created and loaded in LoadContent; StartGame reads it without a null check.
        /// </summary>
        private TheaterExerciseProvider _provider;

        /// <summary>
        /// Trace: StartGame sets -1, and successive intermissions raise it to 0, 1 and then 2. An
        /// intermission at 2 starts the recap without incrementing, so the value never goes past 2.
        /// </summary>
        private int _currentAct;

        public override void InitGame()
        {
            // One progress part per act.
            MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(3);
            MessageSystem.AddListener<NextButtonClickedMessage>(OnNextButtonClicked);
            MessageSystem.AddListener<ActIntermissionDoneMessage>(OnActIntermissionDone);
            MessageSystem.AddListener<InGameCutsceneEndedMessage>(OnInGameCutsceneCompleted);
            MessageSystem.AddListener<PhotographerDoneMessage>(OnPhotographerDone);
            MessageSystem.AddListener<EndButtonClickedMessage>(OnEndButtonClicked);
            MessageSystem.AddListener<CharacterSelectedMessage>(OnCharacterSelected);
        }
        /// <summary>
        /// EndButtonClicked is removed in EndGame rather than here.
        /// </summary>
        private void OnDestroy()
        {
            MessageSystem.RemoveListener<NextButtonClickedMessage>(OnNextButtonClicked);
            MessageSystem.RemoveListener<ActIntermissionDoneMessage>(OnActIntermissionDone);
            MessageSystem.RemoveListener<InGameCutsceneEndedMessage>(OnInGameCutsceneCompleted);
            MessageSystem.RemoveListener<PhotographerDoneMessage>(OnPhotographerDone);
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnCharacterSelected);
        }

        public override void LoadContent()
        {
            _provider = new TheaterExerciseProvider();
            _provider.LoadContent();
        }
        
        public override void StartGame()
        {
            // -1 marks the intro; the first intermission moves it to act 0.
            _currentAct = -1;
            MessageSystem.BroadCastToOthers(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        public override void EndGame()
        {
            MessageSystem.RemoveListener<EndButtonClickedMessage>(OnEndButtonClicked);
        }

        private void OnNextButtonClicked(NextButtonClickedMessage message, object sender)
        {
            // Carries the act in progress, so act 0's photo reports 0. A click before the first
            // intermission would report -1.
            MessageSystem.BroadCastToOthers(new StartPhotographSequenceMessage(_currentAct), this);
        }

        private void OnActIntermissionDone(ActIntermissionDoneMessage message, object sender)
        {
            // Acts run 0 to 2; after the third act's intermission the recap starts instead of a
            // new act.
            if (_currentAct == 2)
            {
                // Progress runs at the intermissions ending acts 0, 1 and 2, which gives three
                // calls for the three parts set in InitGame.
                MonoSingleton<UIController>.Instance.ProgressBar.Progress();
                MessageSystem.BroadCastToOthers(new StoryRecapStarted(), this);
            }
            else
            {
                // The intro intermission shows instructions instead of advancing the progress bar.
                if (_currentAct == -1)
                {
                    MonoSingleton<UIController>.Instance.ProgressBar.ShowMessage("theater_pickACharacterinstruction");
                }
                else
                {
                    MonoSingleton<UIController>.Instance.ProgressBar.Progress();
                }
                // Incremented after the progress call, so Progress marks the act just finished.
                _currentAct++;
                MessageSystem.BroadCastToOthers(new NewActStartedMessage(), this);
            }
        }

        private void OnCharacterSelected(CharacterSelectedMessage message, object sender)
        {
            // Runs on every selection, not only the first; it clears the instruction shown at the
            // intro intermission.
            MonoSingleton<UIController>.Instance.ProgressBar.HideMessage();
        }

        private void OnPhotographerDone(PhotographerDoneMessage message, object sender)
        {
            // Only the third photo triggers the all-pictures message; earlier ones are ignored
            // here.
            if (_currentAct == 2)
            {
                MessageSystem.BroadCastToOthers(new AllPicturesTakenMessage(), this);
            }
        }
        
        private void OnInGameCutsceneCompleted(InGameCutsceneEndedMessage message, object sender)
        {
            // Uses ordinal, case-sensitive string equality, so any other cutscene ending is
            // ignored.
            if (message.CutsceneIdentifier == _RecapStoryCutsceneIdentifier)
            {
                // Sent to all listeners, including this sender.
                MessageSystem.BroadCastToAll(new StoryRecapCompletedMessage(), this);
            }
        }

        private void OnEndButtonClicked(EndButtonClickedMessage message, object sender)
        {
            MonoSingleton<UIController>.Instance.ProgressBar.HideMessage();
            // Reports this game's own name to the other listeners, leaving this controller out of
            // its own broadcast.
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }
    }
}
