using System.Collections;
using PrideTra.UI;
using PrideTra.Loca;
using PrideTra.BugReporting;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PrideTra.Games
{
    /// <summary>
    /// Runs one minigame's flow: content load, instructions, start, end screen, then play again or
    /// return to the HUB.
    /// </summary>
    public sealed class GameController : MonoBehaviour
    {
        /// <summary>
        /// Is the gameplay in progress or not.
        /// </summary>
        private bool _gameIsRunning = false;

        /// <summary>
        /// Has the game already ended?
        /// (To make sure we only end each game once)
        /// </summary>
        private bool _gameHasEnded = false;

        /// <summary>
        /// The BaseGame this GameController is supervizing
        /// Replace it with a public field if you need to quickly switch it for testing
        /// </summary>
        private BaseGame _game = null;

        #region MonoBehaviour Behaviours
        void Awake()
        {

            // When no BaseGame is found, _game is null and the later calls on it throw.
            _game = FindObjectOfType<BaseGame>(false);
            if (_game == null)
            {
                Debug.LogError("You have to add a BaseGame object in the scene.");
            }

            // Events should always be registered in Awake and de-registered in Destroy
            MessageSystem.AddListener<HelpButtonClickedMessage>(OnHelpButtonClicked);
            MessageSystem.AddListener<CloseButtonClickedMessage>(OnCloseButtonClicked);
            // Only completions sent by _game are heard.
            MessageSystem.AddListener<GameCompletedMessage>(OnGameCompleted, _game);
            MessageSystem.AddListener<PlayAgainButtonClicked>(OnPlayAgainButton);
            MessageSystem.AddListener<BackToVillageMessage>(OnBackToVillage);
            MessageSystem.AddListener<ContentLoadedMessage>(OnContentLoaded);

            Bugsnag.Context = SceneManager.GetActiveScene().name;
        }
        
        /// <summary>
        /// InitGame must run before LoadContent. Gameplay starts only after ContentLoadedMessage
        /// arrives and the instructions are closed.
        /// </summary>
        private IEnumerator Start()
        {
            _game.InitGame();
            MessageSystem.BroadCastToAll( new GameInitializedMessage(), this );
            _game.LoadContent();
            yield return null;
        }

        private void OnContentLoaded(ContentLoadedMessage message, object sender)
        {
            // Hidden until the instructions are dismissed.
            ShowGame(false);
            ShowInstructions();
        }

        /// <summary>
        /// Show or hide the game element. Used to ensure gameplay doesn't appear until the instructions are done.
        /// </summary>
        private void ShowGame(bool activeState)
        {
            _game.gameObject.SetActive(activeState);
        }

        public void OnHelpButtonClicked(HelpButtonClickedMessage message, object sender)
        {
            // Show the instructions _instructionText overlay
            ShowInstructions();
        }

        public void OnCloseButtonClicked(CloseButtonClickedMessage message, object sender)
        {
            ShowGameMenu();
        }

        public void OnGameCompleted(GameCompletedMessage message, object sender)
        {
            ShowEndScreen();
        }

        private void OnPlayAgainButton(PlayAgainButtonClicked message, object sender)
        {
            MessageSystem.BroadCastToAll(new PlayAgainMessage(_game.GameName), this);
            // Restarts even though EndGame is not called here. Ending only happens when the game
            // completes first.
            ElviTraMaster.RestartGame();
        }

        private void OnBackToVillage(BackToVillageMessage message, object sender)
        {
            // Calls EndGame only if the game is still running, so a game that already ended is not
            // ended again.
            if (_gameIsRunning)
            {
                _gameIsRunning = false;
                // Clean-up of game. (Removing of script, event listeners, DestroyObject, etc.)
                _game.EndGame();
                // Makes sure we never end the game more than once.
                _gameHasEnded = true;                            
            }

            ElviTraSettings.FirstHUBPageToOpen = ElviTraStateName.Village;
            ElviTraMaster.LoadScene("HUB");
        }
        #endregion

        #region GameState

        /// <summary>
        /// Shows the Instructions. Will call ShowGame after the user clicks on
        /// the continue button in the instructions overlay popup.
        /// </summary>
        private void ShowInstructions()
        {
            MessageBoxQueue.AddToQueue(new StatementBox(_game.LocalizedInstructions, TextLocalization.Get("button_play"), OnInstructionsDone));
            CopyAudioProvider.PlayAudioClipByKey(_game.InstructionsKey);
        }

        /// <summary>
        /// Shows the actual game and allows gameplay to start.
        /// </summary>
        private void OnInstructionsDone()
        {
            ShowGame(true);

            // Reopening the help box later only shows the game again and does not restart it.
            if (!_gameIsRunning && !_gameHasEnded)
            {
                _gameIsRunning = true;
                // The StartGame method is game specific. Game code generally begins here.
                _game.StartGame();
                MessageSystem.BroadCastToAll( new GameStartedMessage(_game.GameName), this );
            }
        }

        /// <summary>
        /// Displays the Quit message box.
        /// </summary>
        /// <param name="noCallback">A callback to call when cancelling</param>
        private void ShowQuitGame(System.Action noCallback = null)
        {
            // Yes closes the app. No runs noCallback, which reopens the box that led here.
            MessageBoxQueue.AddToQueue(new QuitGameBox(() =>
            {
                MessageSystem.BroadCastToAll(new CloseApplicationMessage(), this);
            }, noCallback));
        }

        /// <summary>
        /// Show the game menu message box.
        /// </summary>
        private void ShowGameMenu()
        { 
            // The menu appears only while the game is running. Before start or after the end, the
            // close button does nothing.
            if (_gameIsRunning)
            {
                MessageBoxQueue.AddToQueue(new GameMenuBox(() =>
                {
                    // Restore timescale if it has been messed with by an exercise
                    Time.timeScale = 1;
                    MessageSystem.BroadCastToAll(new BackToVillageMessage(), this);
                }, null, () =>
                {
                    ShowQuitGame(() =>
                    {
                        ShowGameMenu();
                    });
                }));
            }
        }

        /// <summary>
        /// Show the end screen message box.
        /// </summary>
        private void ShowEndScreen()
        { 
            if (_gameIsRunning)
            {
                _gameIsRunning = false;
                // Clean-up of game. (Removing of script, event listeners, DestroyObject, etc.)
                _game.EndGame();
                // Makes sure we never end the game more than once.
                _gameHasEnded = true;
            }
            
            // The callbacks are ordered village, then play again, then quit.
            MessageBoxQueue.AddToQueue(new GameEndBox(() =>
            {
                MessageSystem.BroadCastToAll(new BackToVillageMessage(), this);
                
            }, () =>
            {
                MessageSystem.BroadCastToAll(new PlayAgainButtonClicked(), this);
                
            }, () =>
            {
                ShowQuitGame(() =>
                {
                    ShowEndScreen();   
                });
            }));
        }
        
        #endregion

        private void OnDestroy()
        {
            // Broadcast before the listeners are removed.
            MessageSystem.BroadCastToOthers(new GameClosedMessage(), this);

            MessageSystem.RemoveListener<HelpButtonClickedMessage>(OnHelpButtonClicked);
            MessageSystem.RemoveListener<CloseButtonClickedMessage>(OnCloseButtonClicked);
            MessageSystem.RemoveListener<GameCompletedMessage>(OnGameCompleted, _game);
            MessageSystem.RemoveListener<PlayAgainButtonClicked>(OnPlayAgainButton);
            MessageSystem.RemoveListener<BackToVillageMessage>(OnBackToVillage);
            MessageSystem.RemoveListener<ContentLoadedMessage>(OnContentLoaded);
        }
    }
}
