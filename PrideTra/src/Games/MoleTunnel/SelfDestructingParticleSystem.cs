/*
 * Destroys its GameObject on the first frame in which the attached particle system reports no live
 * particles.
 */
using UnityEngine;



namespace PrideTra.Games.MoleTunnel
{
    [RequireComponent(typeof(ParticleSystem))]
    public sealed class SelfDestructingParticleSystem : MonoBehaviour
    {
        private ParticleSystem _particleSystem;



        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }




        private void Update()
        {
            // IsAlive includes child particle systems by default, so the object stays until the
            // children have finished as well.
            if(!_particleSystem.IsAlive())
                Destroy(gameObject);
        }
    }
}
