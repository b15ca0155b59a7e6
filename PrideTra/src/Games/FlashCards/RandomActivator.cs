/*
 * When all exercises are completed, shows or hides one referenced game object at random.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    public sealed class RandomActivator : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameobjectToRandomActivate = null;

        private void Awake()
        {
            Messages.MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }
        
        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            // Random.value lies between 0 and 1, so the object ends up active about two times in
            // three and hidden otherwise.
            _gameobjectToRandomActivate.SetActive(Random.value > 0.33f);
        }
    }
}
