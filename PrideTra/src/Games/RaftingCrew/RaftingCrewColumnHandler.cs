/*
 * Lays out a set number of evenly spaced columns centred on this transform's x. It maps a column
 * index to a world x and snaps any world point to the nearest column. The editor gizmo draws each
 * column as a line.
 */
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    public class RaftingCrewColumnHandler : MonoBehaviour
    {
        [SerializeField]
        private float _spacing = 1f;

        private int _nbColumns = 5;
        public int ColumnCount
        {
            get { return _nbColumns; }
            set { _nbColumns = value; }
        }

        public Vector3 ProjectColumnPosition(Vector3 position, int column)
        {
            // An out-of-range column is only logged. The position is still computed by extending
            // the same spacing.
            if (column < 0 || column >= _nbColumns)
            {
                Debug.LogErrorFormat("Requested Relative Column Position out of range: nbColumns {0}, Requested {1}", _nbColumns, column);
            }

            // Offset of column 0 from the centre, so the columns sit symmetrically. With 5 columns
            // and spacing 1, columnZero is 2, giving x offsets -2, -1, 0, 1 and 2.
            var columnZero = _spacing * (_nbColumns-1) / 2.0f;

            position.x = transform.position.x - columnZero + _spacing * column;

            return position;
        }

        public int GetColumnFromWorldPoint(Vector3 point)
        {
            // Each projection keeps the point's y and z, so the distance measures x alone. The
            // strict less-than means a tie keeps the lower column index.
            point.y = transform.position.y;

            var minDistance = float.MaxValue;
            var bestColumn = 0;

            for(int i=0; i< _nbColumns; ++i)
            {
                var columnPosition = ProjectColumnPosition(point, i);
                var dist = Vector3.Distance(point, columnPosition);

                if (dist < minDistance)
                {
                    bestColumn = i;
                    minDistance = dist;
                }
            }

            return bestColumn;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, 0.2f);

            var lineOffset = Vector3.forward * 10f;

            for (int i = 0; i < ColumnCount; ++i)
            {
                var pos = ProjectColumnPosition(transform.position, i);
                Gizmos.DrawLine(pos, pos + lineOffset);
            }
        }
    }
}
