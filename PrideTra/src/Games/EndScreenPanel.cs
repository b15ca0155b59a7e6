/*
 * Button handlers for an end screen. Each one broadcasts a single message to other listeners: play
 * again, back to the village, or close the application.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games
{

    public sealed class EndScreenPanel : MonoBehaviour
    {
        public void OnAgainHandler()
        {
            MessageSystem.BroadCastToOthers(new PlayAgainButtonClicked(), this);
        }

        public void OnVillageHandler()
        {
            MessageSystem.BroadCastToOthers(new BackToVillageMessage(), this);
        }

        public void OnShutDownHandler()
        {
            MessageSystem.BroadCastToOthers(new CloseApplicationMessage(), this);
        }
    }
}
