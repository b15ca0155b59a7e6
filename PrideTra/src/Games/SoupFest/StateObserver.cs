/*
 * Tracks two game flags in static properties, so any code can ask whether input is allowed without
 * holding a reference to this object. The mole becomes ready on MoleReadyToThrowMessage and stops
 * being ready once a container is selected. The bear counts as talking between its start and done
 * messages.
 */
using PrideTra.Messages;

namespace PrideTra.Games.SoupFest
{
    public sealed class StateObserver : UnityEngine.MonoBehaviour
    {
        public static bool MoleIsReadyToThrow { get; private set; }
        public static bool BearIsTalking { get; private set; }
        /// <summary>
        /// True only while the mole is ready and the bear is silent. After a selection it stays
        /// false until the next MoleReadyToThrowMessage.
        /// </summary>
        public static bool UserInputPossible { get { return MoleIsReadyToThrow && !BearIsTalking; } }

        public void Awake()
        {
            // A game left mid-round leaves the static flags set, so a new observer starts clear.
            MoleIsReadyToThrow = BearIsTalking = false;
            MessageSystem.AddListener<MoleReadyToThrowMessage>(OnMoleReadyToThrow);
            MessageSystem.AddListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.AddListener<BearStartSpeakingMessage>(OnBearSpeaking);
            MessageSystem.AddListener<BearIsDoneSpeakingMessage>(OnBearDoneSpeaking);
        }

        public void OnDestroy()
        {
            MessageSystem.RemoveListener<MoleReadyToThrowMessage>(OnMoleReadyToThrow);
            MessageSystem.RemoveListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.RemoveListener<BearStartSpeakingMessage>(OnBearSpeaking);
            MessageSystem.RemoveListener<BearIsDoneSpeakingMessage>(OnBearDoneSpeaking);
        }

        private void OnBearSpeaking(BearStartSpeakingMessage message, object sender)
        {
            BearIsTalking = true;
        }

        private void OnBearDoneSpeaking(BearIsDoneSpeakingMessage message, object sender)
        {
            BearIsTalking = false;
        }

        private void OnMoleReadyToThrow(MoleReadyToThrowMessage message, object sender)
        {
            MoleIsReadyToThrow = true;
        }

        private void OnContainerSelected(ContainerSelectedMessage message, object sender)
        {
            MoleIsReadyToThrow = false;
        }
    }
}
