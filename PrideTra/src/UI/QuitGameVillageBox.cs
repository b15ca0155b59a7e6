using System;
using PrideTra.Loca;

namespace PrideTra.UI
{
    /// <summary>
    /// Alert box asking if the user should quit from inside the village
    /// </summary>
    public class QuitGameVillageBox : QuestionBox
    {
        protected override string PathToPrefab => "Message_QuitGameVillage";

        /// <summary>
        /// Create a alert box asking if the user should quit the game from inside the village
        /// </summary>
        /// <param name="quitClickedAction">Callback to invoke when the user has confirmed to quit</param>
        public QuitGameVillageBox(Action quitClickedAction) : base(TextLocalization.Get("question_exit_confirmation"), TextLocalization.Get("button_no"), null, TextLocalization.Get("button_exit_confirm"), quitClickedAction)
        {
        }
    }
}
