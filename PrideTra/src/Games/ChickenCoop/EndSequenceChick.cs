/*
 * A chick that sings in the end sequence through a "singing" Animator bool, plus a serializable
 * group of such chicks with the time at which the group starts singing.
 */
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public class EndSequenceChick : MonoBehaviour
    {
        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
            if( _animator == null)
            {
                Debug.Log( "EndSequenceChick has no animator in hierarchy");
            }
        }

        public void StartSinging()
        {
            // Activating first lets chicks wait hidden in the scene; if the object was never
            // active, Unity runs Awake during SetActive, so _animator is set before use.
            gameObject.SetActive(true);
            _animator.SetBool( "singing", true);
        }

        public void StopSinging()
        {
            _animator.SetBool( "singing", false);
        }
    }

    [System.Serializable]
    public class EndSequenceChicks
    {
        [SerializeField]
        EndSequenceChick[] _chicks;
        [SerializeField]
        float _time = 0.5f;
        public float Time => _time;
        public EndSequenceChick[] Chicks => _chicks;

        public void StartSinging()
        {
            foreach( var chick in _chicks)
            {
                chick.StartSinging();
            }
        }

        public void StopSinging()
        {
            foreach( var chick in _chicks)
            {
                chick.StopSinging();
            }
        }
    }
}
