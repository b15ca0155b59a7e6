/*
 * Places one island prefab at this spawner's position, with no rotation, each time an
 * ExerciseCompletedMessage arrives; a second completion spawns a second island.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class IslandSpawner : MonoBehaviour
    {
        [SerializeField] private Transform _islandPrefab;

        private void Awake()
        {
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
        }

        private void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            Instantiate(_islandPrefab, transform.position, Quaternion.identity);
        }
    }
}
