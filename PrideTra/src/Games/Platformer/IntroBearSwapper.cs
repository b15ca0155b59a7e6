/*
 * Watches a PlayableDirector timeline and starts the Tower found in the scene once playback time
 * reaches _bearSwapTime. Awake caches the director and the tower. It warns when the timeline is
 * shorter than the swap time, since the threshold is then never reached.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Games.Platformer
{
    [RequireComponent(typeof(PlayableDirector))]
    public sealed class IntroBearSwapper : MonoBehaviour
    {
        [SerializeField]
        private float _bearSwapTime = 2f;

        private PlayableDirector _director;
        private Tower _tower;

        private void Awake()
        {
            _director = GetComponent<PlayableDirector>();
            if (_director.duration < _bearSwapTime)
            {
                Debug.LogWarning("Bear swap time of Intro Sequence is higher than the length of the director animation. Bears will never be swapped.");
            }

            _tower = FindObjectOfType<Tower>();
            if (_tower == null)
            {
                Debug.LogError("Tower was not found in the scene");
            }
        }

        private void Update()
        {
            if (_director.time >= _bearSwapTime)
            {
                _tower.StartTheTower();
                // Removing the component stops Update, so StartTheTower runs once, not on every
                // later frame.
                Destroy(this);
            }
        }
    }
}
