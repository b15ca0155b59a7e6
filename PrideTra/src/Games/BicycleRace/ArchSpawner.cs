/*
 * Spawns one arch at a time to the right and slides it left at the terrain's speed until it passes
 * the exit point. A completed exercise spawns a normal arch, and a finished sprint spawns a finish
 * arch. When the current arch reaches the exit it is destroyed. An ArchPassedMessage is then
 * broadcast, or a RaceFinishedMessage once the sprint has finished.
 */
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace
{
    public sealed class ArchSpawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject _normalArchPrefab;
        [SerializeField]
        private GameObject _finishArchPrefab;

        /// <summary>
        /// Arches enter at x = 10 and are removed at x = -10, so at a TerrainMover.Speed of 5 the
        /// crossing takes 20 / 5 = 4 seconds.
        /// </summary>
        private readonly static float _entryPoint = 10f;
        private readonly static float _exitPoint = -10f;

        private GameObject _currentArch;

        /// <summary>
        /// Set when the sprint finishes and never cleared here, so every arch that exits afterwards
        /// reports the race as finished.
        /// </summary>
        private bool _isFinish;

        private void Awake()
        {
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseComplete);
            MessageSystem.AddListener<SprintFinishedMessage>(OnSprintFinished);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseComplete);
            MessageSystem.RemoveListener<SprintFinishedMessage>(OnSprintFinished);
        }

        private void OnExerciseComplete(ExerciseCompletedMessage message, object sender)
        {
            SpawnArch(_normalArchPrefab);
        }

        private void OnSprintFinished(SprintFinishedMessage message, object sender)
        {
            _isFinish = true;
            SpawnArch(_finishArchPrefab);
        }

        private void SpawnArch(GameObject prefab)
        {
            _currentArch = GameObject.Instantiate(prefab);
            _currentArch.transform.position = Vector3.right * _entryPoint;
        }

        private void LateUpdate()
        {
            if(_currentArch != null)
            {
                _currentArch.transform.position += Vector3.left * TerrainMover.Speed * Time.deltaTime;
                if(_currentArch.transform.position.x <= _exitPoint)
                {
                    Destroy(_currentArch);
                    _currentArch = null;

                    if(!_isFinish)
                    {
                        MessageSystem.BroadCastToOthers(new ArchPassedMessage(), this);
                    }
                    else
					{
                        MessageSystem.BroadCastToOthers(new RaceFinishedMessage(), this);
                    }
                }
            }
        }
    }
}
