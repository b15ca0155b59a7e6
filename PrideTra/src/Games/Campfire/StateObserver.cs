/*
 * Keeps the campfire game's static input gate, built from three flags that follow the message
 * flow. Input is possible only when the answers have been shown and not all characters are valid
 * yet, the narrator is silent, and no answer is waiting for feedback. Narrator and Answerer read
 * UserInputPossible before reacting to a click.
 */
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
    public class StateObserver : MonoBehaviour
    {
        public static bool UserInputPossible {
            get {
                // For example, after AllAnswersShownMessage, with the narrator silent and nobody
                // answering, the gate is open. A NaratorStartedSpeakingMessage closes it until the
                // matching finished message arrives.
                return ExercisePrepared && !NaratorIsSpeaking && !SomeoneIsAnswering;
            }
        }

        /// <summary>
        /// Static values survive scene reloads, so they are reset when the observer wakes.
        /// </summary>
        public static bool NaratorIsSpeaking { get; private set; }
        /// <summary>
        /// True from AllAnswersShownMessage until AllCharactersValidMessage.
        /// </summary>
        public static bool ExercisePrepared { get; private set; }
        /// <summary>
        /// True from an answerer's click until either the good or the bad feedback message arrives.
        /// </summary>
        public static bool SomeoneIsAnswering { get; private set; }

        private void Awake()
        {
            NaratorIsSpeaking = false;
            ExercisePrepared = false;
            SomeoneIsAnswering = false;
            MessageSystem.AddListener<NaratorStartedSpeakingMessage>(OnNaratorStartedSpeaking);
            MessageSystem.AddListener<NaratorFinishedSpeakingMessage>(OnNaratorFinishedSpeaking);
            MessageSystem.AddListener<AllAnswersShownMessage>(OnAllAnswersShown);
            MessageSystem.AddListener<AllCharactersValidMessage>(OnAllCharactersValid);
            MessageSystem.AddListener<AnswererStartedAnsweringMessage>(OnSomeoneAnswering);
            MessageSystem.AddListener<NarratorGaveGoodFeedbackMessage>(OnNaratorGaveFeedback);
            MessageSystem.AddListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveFeedback);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<NaratorStartedSpeakingMessage>(OnNaratorStartedSpeaking);
            MessageSystem.RemoveListener<NaratorFinishedSpeakingMessage>(OnNaratorFinishedSpeaking);
            MessageSystem.RemoveListener<AllAnswersShownMessage>(OnAllAnswersShown);
            MessageSystem.RemoveListener<AllCharactersValidMessage>(OnAllCharactersValid);
            MessageSystem.RemoveListener<AnswererStartedAnsweringMessage>(OnSomeoneAnswering);
            MessageSystem.RemoveListener<NarratorGaveGoodFeedbackMessage>(OnNaratorGaveFeedback);
            MessageSystem.RemoveListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveFeedback);
        }

        private void OnSomeoneAnswering(AnswererStartedAnsweringMessage message, object sender)
        {
            SomeoneIsAnswering = true;
        }

        /// <summary>
        /// One handler serves both feedback message types, which is why it takes an IMessage
        /// parameter.
        /// </summary>
        private void OnNaratorGaveFeedback(IMessage message, object sender)
        {
            SomeoneIsAnswering = false;
        }

        private void OnAllAnswersShown(AllAnswersShownMessage message, object sender)
        {
            ExercisePrepared = true;
        }

        private void OnAllCharactersValid(AllCharactersValidMessage message, object sender)
        {
            ExercisePrepared = false;
        }

        private void OnNaratorFinishedSpeaking(NaratorFinishedSpeakingMessage message, object sender)
        {
            NaratorIsSpeaking = false;
        }

        private void OnNaratorStartedSpeaking(NaratorStartedSpeakingMessage message, object sender)
        {
            NaratorIsSpeaking = true;
        }

        private void OnDrawGizmos()
        {
            // Draws a wire sphere of radius 5 at the world origin, green while input is possible
            // and red otherwise, so the gate can be checked in the editor.
            Gizmos.color = UserInputPossible ? Color.green : Color.red;
            Gizmos.DrawWireSphere(Vector3.zero, 5f);
        }
    }
}
