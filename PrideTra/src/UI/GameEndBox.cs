using System;
using PrideTra.Games;
using PrideTra.Loca;
using PrideTra.Messages;

namespace PrideTra.UI {
    /// <summary>
    /// Alert box to show to the user when game execution ends.
    /// </summary>
    public class GameEndBox : MessageBoxRequest {
        /// <summary>
        /// Index order matches the button order set in the constructor.
        /// </summary>
        private Action[] actions = new Action[3];
        private string[] buttonTexts = new string[3];
        private string text;

        protected override string PathToPrefab => "Message_Selection";

        /// <summary>
        /// Create a new game end message box
        /// </summary>
        /// <param name="toVillageCallback">Callback to invoke when user presses "game to village"</param>
        /// <param name="playAgainCallback">Callback to invoke when user presses "again"</param>
        /// <param name="exitCallback">Callback to invoke when user presses "exit"</param>
        public GameEndBox(Action toVillageCallback, Action playAgainCallback, Action exitCallback) {
            text = TextLocalization.Get("game_end_dialog");
            buttonTexts[0] = TextLocalization.Get("button_to_village");
            buttonTexts[1] = TextLocalization.Get("button_play_again");
            buttonTexts[2] = TextLocalization.Get("button_exit");

            actions[0] = toVillageCallback;
            actions[1] = playAgainCallback;
            actions[2] = exitCallback;
        }

        protected override void InstanceCreated() {
            Instance.SetText(text);

            for (int i = 0; i < 3; i++) {
                Instance.SetButtonText(i, buttonTexts[i]);
            }

            // Closing the game or opening a deep link removes the box without running any
            // callback.
            MessageSystem.AddListener<GameClosedMessage>(OnGameClosed);
            MessageSystem.AddListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }

        private void OnDeepLinkOpened(RuntimeDeepLinkSceneOpenedMessage message, object sender) {
            Destroy();
        }

        protected override void InputWasGiven(int buttonNumber) {
            // A null callback makes that button only close the box.
            if (actions[buttonNumber] != null) {
                actions[buttonNumber].Invoke();
            }

        }

        private void OnGameClosed(GameClosedMessage message, object sender) {
            Destroy();
        }

        protected override void OnDestroy() {
            MessageSystem.RemoveListener<GameClosedMessage>(OnGameClosed);
            MessageSystem.RemoveListener<RuntimeDeepLinkSceneOpenedMessage>(OnDeepLinkOpened);
        }
    }
}
