/*
 * Turns trigger contacts into messages. When a collider whose object has a Mouse component enters
 * or leaves this trigger, it broadcasts MouseArrivedInDropZoneMessage or MouseLeftDropZoneMessage
 * to all listeners. Other colliders are ignored.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class DropCollider : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<Mouse>() != null)
            {
                MessageSystem.BroadCastToAll(new MouseArrivedInDropZoneMessage(), this);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<Mouse>() != null)
            {
                MessageSystem.BroadCastToAll(new MouseLeftDropZoneMessage(), this);
            }
        }
    }
}
