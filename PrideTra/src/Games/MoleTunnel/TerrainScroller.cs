/*
 * Shifts the ground chunks left by each GroundMovedMessage translation and wraps any chunk that
 * passes the left edge forward by the full strip width.
 */
using UnityEngine;
using PrideTra.Messages;



namespace PrideTra.Games.MoleTunnel
{
    public sealed class TerrainScroller : MonoBehaviour
    {
        [SerializeField] private Transform[] chunks;
        [SerializeField] private float size;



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
            foreach(Transform chunk in chunks)
            {
                chunk.transform.position += Vector3.left * message.Translation;

                // The threshold is half the strip plus half a chunk. With size 30 and 3 chunks it
                // is -15 - 5 = -20, so a chunk past local x -20 jumps right by 30.
                if(chunk.transform.localPosition.x < -size / 2 - size / chunks.Length / 2)
                    chunk.transform.position += Vector3.right * size;
            }
        }
    }
}
