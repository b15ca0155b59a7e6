/*
 * Tracks whether the player may give input in the mole game. It is a plain class, not a component,
 * so its owner must call Destroy to unregister the three listeners. A present click locks input
 * and records whether the answer was right. After a wrong answer, input reopens when the mole
 * lands; after a correct one, it reopens only when digging completes.
 */
using PrideTra.Messages;



namespace PrideTra.Games.MoleTunnel
{
    public sealed class StateObserver
    {
        private bool _answerWasCorrect;



        /// <summary>
        /// Static, so every game piece reads one shared input lock; each new observer sets it false
        /// until digging completes.
        /// </summary>
        public static bool UserInputPossible { get; private set; }




        public StateObserver()
        {
            UserInputPossible = false;
            MessageSystem.AddListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.AddListener<MoleLandedMessage>(OnMoleLanded);
            MessageSystem.AddListener<DiggingCompletedMessage>(OnDiggingCompleted);
        }




        public void Destroy()
        {
            MessageSystem.RemoveListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.RemoveListener<MoleLandedMessage>(OnMoleLanded);
            MessageSystem.RemoveListener<DiggingCompletedMessage>(OnDiggingCompleted);
        }




        private void OnPresentClicked(PresentClickedMessage message, object sender)
        {
            // Correctness is read from the Gift that sent the click.
            _answerWasCorrect = (sender as Gift).IsCorrect;
            UserInputPossible = false;
        }




        private void OnMoleLanded(MoleLandedMessage message, object sender)
        {
            // After a correct answer input stays locked through the landing and waits for
            // DiggingCompletedMessage.
            if(!_answerWasCorrect)
                UserInputPossible = true;
        }




        private void OnDiggingCompleted(DiggingCompletedMessage message, object sender)
        {
            UserInputPossible = true;
        }
    }
}
