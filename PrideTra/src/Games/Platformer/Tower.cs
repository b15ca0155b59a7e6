/*
 * Runs the climb through the generated tower. BuildTheTower generates the level and numbers the
 * stairs: the start stairs are level 0 and each generated stairs is level i + 1. StartTheTower
 * shows the bear and sends it up the start stairs. Reaching the top of stairs at level n activates
 * floor n. Completing that floor's exercise opens the floor's stairs and sends the bear up again,
 * until activating the end floor hides the bear.
 */
using DG.Tweening;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class Tower : MonoBehaviour
    {
        [SerializeField]
        private Stairs _startStairs;
        [SerializeField]
        private LevelGenerator _levelGenerator;
        [SerializeField]
        private Bear _bear;

        private LevelData levelData;

        /// <summary>
        /// -1 means no floor is active yet, so the start stairs at level 0 still activate floor 0.
        /// </summary>
        private int _activeFloorLevel = -1;

        private void Awake()
        {
            MessageSystem.AddListener<ReachedTopOfStairsMessage>(OnTopOfStairsReached);
            MessageSystem.AddListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ReachedTopOfStairsMessage>(OnTopOfStairsReached);
            MessageSystem.RemoveListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
        }

        private void OnTopOfStairsReached(ReachedTopOfStairsMessage message, object sender)
        {
            // Ignores a repeated top-of-stairs message for the floor that is already active.
            if (message.Stairs.FloorLevel != _activeFloorLevel)
            {
                _activeFloorLevel = message.Stairs.FloorLevel;
                // Floor n sits at index n. With 3 exercises, floors[0..2] are generated floors and
                // floors[3] is the end floor, reached from stairs level 3.
                var floor = levelData.floors[_activeFloorLevel];
                floor.Activate(_bear, message.Stairs.Top, _activeFloorLevel);
                if (floor is EndFloor)
                {
                    _bear.gameObject.SetActive(false);
                }
            }
        }

        private void OnExerciseCompleted(PlatformerExerciseCompletedMessage message, object sender)
        {
            // These are the stairs inside the active floor; their level is one higher, so reaching
            // their top moves on to the next floor.
            var stairs = levelData.stairsArray[_activeFloorLevel];
            stairs.Open();
            JumpOnStairs(stairs);
        }

        public void BuildTheTower(int amountOfExercices)
        {
            _startStairs.SetFloorLevel(0);
            levelData = _levelGenerator.GenerateLevel(amountOfExercices);

            for (var i = 0; i < levelData.stairsArray.Length; i++)
            {
                levelData.stairsArray[i].SetFloorLevel(i + 1);
            }
        }

        public void StartTheTower()
        {
            _bear.gameObject.SetActive(true);
            _startStairs.Open();
            JumpOnStairs(_startStairs);
        }

        private void JumpOnStairs(Stairs stairs)
        {
            // Broadcast before the jump so listeners such as PlatformerCamera move together with
            // the bear.
            MessageSystem.BroadCastToOthers(new ReachedBottomOfStairsMessage(stairs), this);
            _bear.Jump(stairs.JumpSequence);
        }


    }
}
