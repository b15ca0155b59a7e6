/*
 * Breaks when a collider carrying a Mole enters its trigger: it spawns the particle effect beside
 * the mole and deactivates itself until GroundChunk.Reset reactivates it.
 */
using PrideTra.Audio;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public class DirtWall : MonoBehaviour
    {
        [SerializeField] Transform _particleEffect;

        void OnTriggerEnter(Collider other)
        {
            var mole = other.GetComponent<Mole>();
            if (mole != null)
            {
                var position = other.transform.position + new Vector3(1.0f, 0.75f, 0.0f);
                Instantiate(_particleEffect, position, Quaternion.identity);
                gameObject.SetActive(false);
            }
        }
    }
}
