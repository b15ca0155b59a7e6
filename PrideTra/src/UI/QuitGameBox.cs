using System;
using PrideTra.Loca;

namespace PrideTra.UI {
    /// <summary>
    /// Alert box asking if the user should quit the game
    /// </summary>
    public class QuitGameBox : QuestionBox {
        protected override string PathToPrefab => "Message_QuitGame";

        /// <summary>
        /// Create a alert box asking if the user should quit the game
        /// </summary>
        /// <param name="quitClickedAction">Callback to invoke when the user has confirmed to quit</param>
        /// <param name="cancelClickedAction">Callback to invoke when the user has denied to quit</param>
        public QuitGameBox(Action quitClickedAction, Action cancelClickedAction = null) : base(TextLocalization.Get("question_exit_confirmation"), TextLocalization.Get("button_no"), cancelClickedAction, TextLocalization.Get("button_exit_confirm"), quitClickedAction) {
        }
    }
}
