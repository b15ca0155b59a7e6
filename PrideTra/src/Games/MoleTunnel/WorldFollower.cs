/*
 * Moves its object left by each GroundMovedMessage translation so it scrolls with the terrain.
 */
using UnityEngine;
using PrideTra.Messages;



namespace PrideTra.Games.MoleTunnel
{
    public sealed class WorldFollower : MonoBehaviour
    {
        private void Awake()
        {
            MessageSystem.AddListener<GroundMovedMessage>(OnGroundMoved);
        }




        private void OnDestroy()
        {
            MessageSystem.RemoveListener<GroundMovedMessage>(OnGroundMoved);
        }




        private void OnGroundMoved(GroundMovedMessage message, object sender)
        {
            // Translate defaults to local space, so the move follows this object's rotation,
            // whereas TerrainScroller moves its chunks along world left.
            transform.Translate(Vector3.left * message.Translation);
        }
    }
}
