/*
 * Builds a tower by stacking randomly chosen floor prefabs vertically, turning each a further 90
 * degrees and giving each a random interior, with the end floor placed on top. GenerateLevel first
 * destroys floors left from an earlier call. It returns a LevelData whose stairsArray holds each
 * generated floor's Stairs and whose floors list holds the generated floors followed by the end
 * floor. Tower indexes both by floor level.
 */
using PrideTra.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PrideTra.Games.Platformer
{
    public class LevelGenerator : MonoBehaviour
    {
        /// <summary>
        /// Vertical spacing between floors as a fraction of _wallHeight: with the default 6, each
        /// floor sits 1.5 units above the previous one.
        /// </summary>
        private static readonly float FloorToWallRatio = 0.25f;

        [SerializeField]
        private Floor[] _floorPrefabs = null;

        [SerializeField]
        private Interior[] _interiorPrefabs = null;

        [SerializeField]
        private EndFloor _endFloor=null;

        [SerializeField]
        private float _wallHeight = 6f;

        private List<Floor> _generatedFloors = new List<Floor>();

        private void Awake()
        {
            // A zero height would stack every floor at one spot and a negative one would build
            // downward, so the value is replaced by 1.
            if (_wallHeight <= 0)
            {
                Debug.LogError("The wall height is smaller or equal to 0");
                _wallHeight = 1f;
            }
        }

        public LevelData GenerateLevel(int amountOfFloors)
        {
            var levelData = new LevelData();
            levelData.stairsArray = new Stairs[amountOfFloors];
            levelData.floors = new List<BaseFloor>();

            foreach(var floor in _generatedFloors)
            {
                Destroy(floor.gameObject);
            }
            _generatedFloors.Clear();

            for (var i = 0; i < amountOfFloors; i++)
            {

                var floor = Instantiate(_floorPrefabs[UnityEngine.Random.Range(0, _floorPrefabs.Length)]);
                _generatedFloors.Add(floor);

                // i % 4 cycles the rotation through 0, 90, 180 and 270 degrees, so floor 5 faces
                // the same way as floor 1.
                PlaceBuildingPart(floor.transform, i % 4, i);

                AddInterior(floor);

                levelData.stairsArray[i] = floor.GetComponentInChildren<Stairs>();
                levelData.floors.Add(floor);
                
            }

            // The end floor is reused rather than instantiated and placed at level amountOfFloors,
            // directly above the last generated floor.
            PlaceBuildingPart(_endFloor.transform, amountOfFloors % 4, amountOfFloors);
            levelData.floors.Add(_endFloor);

            return levelData;
        }

        private void PlaceBuildingPart(Transform part, int side, int floor)
        {
            part.SetParent(transform);
            // Height is floor * _wallHeight * 0.25; for example, floor 3 with a wall height of 6
            // lands at y = 4.5 in the generator's local space.
            part.transform.localPosition = Vector3.up * floor * (_wallHeight * FloorToWallRatio);
            part.transform.localRotation = Quaternion.Euler(0, 90 * side, 0);
            part.transform.localScale = Vector3.one;
        }

        private void AddInterior(Floor floor)
        {
            // Parented to the floor and reset to its local origin so the interior follows the
            // floor's placement and rotation.
            var newInterior = Instantiate(_interiorPrefabs[UnityEngine.Random.Range(0, _interiorPrefabs.Length)], floor.transform);
            newInterior.transform.localPosition = Vector3.zero;
            newInterior.transform.localRotation = Quaternion.identity;
            floor.SetInterior(newInterior);
        }
    }
}
