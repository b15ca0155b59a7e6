using System.Collections;
using System.Collections.Generic;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.UI {
    /// <summary>
    /// Container that holds all current message boxes. To add a new one, construct a new <see cref="MessageBoxRequest"/> and add it here.
    /// </summary>
    public static class MessageBoxQueue {
        /// <summary>
        /// The first entry is the box on screen; the rest wait in insertion order.
        /// </summary>
        private static List<MessageBoxRequest> queue = new List<MessageBoxRequest>();

        private static bool isQueueRunning = false;

        private static Coroutine _runQueueRoutine = null;

        /// <summary>
        /// Starts the runner only when idle; otherwise the box waits its turn.
        /// </summary>
        public static void AddToQueue(MessageBoxRequest box) {
            queue.Add(box);
            
            if (!isQueueRunning) {
                _runQueueRoutine = CoroutineRunner.StartGlobalRoutine(DoRunQueue());
            }
        }

        private static IEnumerator DoRunQueue() {
            isQueueRunning = true;

            MessageSystem.BroadCastToAll(new MessageBoxQueueStartedMessage(), null);

            while (queue.Count > 0) {
                // Only one box is shown at a time; the next one is not created until this one
                // reports IsDone.
                queue[0].Instantiate();

                while (!queue[0].IsDone) {
                    yield return null;
                }

                queue.RemoveAt(0);
            }

            isQueueRunning = false;

            MessageSystem.BroadCastToAll(new MessageBoxQueueEndedMessage(), null);
        }

        /// <summary>
        /// Clear the queue of message boxes awaiting input
        /// </summary>
        public static void Clear() {
            // Stops the runner without sending MessageBoxQueueEndedMessage, and a visible box is
            // not destroyed here.
            CoroutineRunner.StopRoutine(_runQueueRoutine);
            isQueueRunning = false;

            queue?.Clear();
        }
    }
}
