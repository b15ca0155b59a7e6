/*
 * Moves the wave with boat speed. Each frame its y is blended from an underwater height to its
 * starting height by terrain speed divided by cruising speed, so it sinks when the boat stops.
 */
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class Wave : MonoBehaviour
    {
        [SerializeField]
        private float _underwaterYPosition = -0.388f;

        private float _aboveWaterYPosition;

        void Awake()
        {
            _aboveWaterYPosition = transform.position.y;
        }

        void Update()
        {
            var boatSpeedScale = TerrainMover.Speed / RaftingCrewController.BaseTerrainSpeed;
            // Mathf.Lerp clamps its factor, so speeds above cruising keep the wave at its starting
            // height. Example: a speed of 1.25 against 2.5 places it halfway.
            var yPosition = Mathf.Lerp(_underwaterYPosition, _aboveWaterYPosition, boatSpeedScale);
            transform.position = new Vector3(transform.position.x, yPosition, transform.position.z);
        }
    }
}
