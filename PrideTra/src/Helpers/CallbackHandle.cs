/*
 * Pairs an action with the MonoBehaviour it belongs to, so the action runs only while both are
 * present. A handle whose receiver was destroyed is invalid, because Unity's overloaded null
 * comparison treats destroyed objects as null, and Exectue then only logs a warning.
 */
using UnityEngine;

namespace PrideTra.Helpers
{
    public class CallbackHandle
    {
        public MonoBehaviour Receiver { get; private set; }
        public System.Action Callback { get; private set; }

        public bool IsValid
        {
            get { return Callback != null && Receiver != null; }
        }

        public CallbackHandle(MonoBehaviour receiver, System.Action callback)
        {
            Receiver = receiver;
            Callback = callback;
        }

        public void Exectue()
        {
            if (IsValid)
            {
                Callback();
                return;
            }

            Debug.LogWarning("Invalid callback handle");
        }
    }
}
