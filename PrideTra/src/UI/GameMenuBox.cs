using System;
using PrideTra.Games;
using PrideTra.Loca;
using PrideTra.Messages;

namespace PrideTra.UI {
    /// <summary>
    /// Alert box to open when user pressed game menu button
    /// </summary>
    public class GameMenuBox : MessageBoxRequest {
        /// <summary>
        /// Index 0 holds the village callback, 1 the continue callback, 2 the exit callback.
        /// </summary>
        private Action[] actions = new Action[3];
        private string[] buttonTexts = new string[3];
        private string text;

        protected override string PathToPrefab => "Message_Selection";

        /// <summary>
        /// Create a new game menu message box
        /// </summary>
        /// <param name="toVillageCallback">Callback to invoke when user presses "game to village"</param>
        /// <param name="continueCallback">Callback to invoke when user presses "continue"</param>
        /// <param name="exitCallback">Callback to invoke when user presses "exit"</param>
        public GameMenuBox(Action toVillageCallback, Action continueCallback, Action exitCallback) {
            text = TextLocalization.Get("game_menu_dialog");
            buttonTexts[0] = TextLocalization.Get("button_to_village");
            buttonTexts[1] = TextLocalization.Get("button_continue");
            buttonTexts[2] = TextLocalization.Get("button_exit");

            actions[0] = toVillageCallback;
            actions[1] = continueCallback;
            actions[2] = exitCallback;
        }

        protected override void InstanceCreated() {
            Instance.SetText(text);

            for (int i = 0; i < 3; i++) {
                Instance.SetButtonText(i, buttonTexts[i]);
            }

            // Completing the game or opening a deep link closes the menu without running any
            // callback.
            MessageSystem.AddListener<GameCompletedMessage>(OnGameCompleted);
            MessageSystem.AddListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }

        protected override void InputWasGiven(int buttonNumber) {
            // A null callback makes that button only close the box.
            if (actions[buttonNumber] != null) {
                actions[buttonNumber].Invoke();
            }
        }
        
        private void OnGameCompleted(GameCompletedMessage message, object sender) {
            Destroy();
        }

        private void OnDeepLinkOpened(RuntimeDeepLinkSceneOpenedMessage message, object sender) {
            Destroy();
        }

        protected override void OnDestroy() {
            MessageSystem.RemoveListener<GameCompletedMessage>(OnGameCompleted);
            MessageSystem.RemoveListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }
    }
}
