/*
 * Every _delay seconds, plays a random clip from _clips on _source, but only while this object's
 * position falls inside the main camera's viewport.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace
{
    public class AudioTrigger : MonoBehaviour
    {
        [SerializeField]
        private AudioClip[] _clips;
        [SerializeField]
        private float _delay;
        [SerializeField]
        private AudioSource _source;

        private WaitForSeconds _wait;

        private IEnumerator Start()
        {
            _wait = new WaitForSeconds(_delay);
            while(true)
            {
                yield return _wait;
                var viewpoint = Camera.main.WorldToViewportPoint(transform.position);
                if(viewpoint.x >= 0f && viewpoint.x <= 1f && viewpoint.y >= 0f && viewpoint.y <= 1f)
                {
                    // Random.Range with int arguments excludes the upper bound, so any index from
                    // 0 to Length - 1 can be picked.
                    _source.clip = _clips[Random.Range(0, _clips.Length)];
                    _source.Play();
                }
            }
        }
    }
}
