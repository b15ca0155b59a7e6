/*
 * Maps race columns to world x positions as a fan of rays from this object, spread over _angle
 * degrees in the horizontal plane. ProjectColumnPosition moves a point onto a column at that
 * point's own depth. The two GetColumn methods pick the column whose projected point lies nearest
 * to a world or screen point.
 */
using UnityEngine;

namespace PrideTra.Games.BicycleRace
{
    public class PeletonColumnHandler : MonoBehaviour
    {
        [SerializeField] private float _angle = 40;

        private int _nbColumns = 5;
        public int ColumnCount { get { return _nbColumns; } set { _nbColumns = value; } }

        public Vector3 ProjectColumnPosition(Vector3 position, int column)
        {
            if (column < 0 || column >= _nbColumns)
            {
                Debug.LogErrorFormat("Requested Relative Column Position out of range: nbColumns {0}, Requested {1}", _nbColumns, column);
            }

            float angle = _angle * Mathf.Deg2Rad;
            float step = angle / _nbColumns;

            // Column 0 sits nearest the +angle/2 edge, each next column is one step lower, and
            // each is centred in its slice. With 40 degrees and 5 columns the step is 8, so column
            // 0 points at 106 degrees (negative x) and column 4 at 74 degrees (positive x).
            float a = angle / 2 + Mathf.PI / 2 - step / 2 - step * column;
            Vector3 direction = new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a));

            Ray ray = new Ray(transform.position, direction);
            float distance;
            // The plane faces along z through the given position, so only x changes and the
            // input's y and z are kept.
            var plane = new Plane(-Vector3.forward, position);
            plane.Raycast(ray, out distance);

            Vector3 newPosition = position;
            newPosition.x = (ray.origin + ray.direction * distance).x;
            return newPosition;
        }

        public int GetColumnFromScreenPoint(Camera c, Vector3 point)
        {
            var baseDepth = Vector3.forward * 50;

            var screenRay = c.ScreenPointToRay(point);
            float distance;
            new Plane(-Vector3.forward, baseDepth).Raycast(screenRay, out distance);

            var worldPoint = screenRay.origin + screenRay.direction * distance;
            // worldPoint takes the handler's y while the column points keep y 0 from baseDepth;
            // the offset is equal for every column, so it doesn't change which one is nearest.
            worldPoint.y = transform.position.y;

            float shortestDist = float.MaxValue;
            int closestColumn = 0;

            for (int i = 0; i < _nbColumns; ++i)
            {
                Vector3 columnPoint = ProjectColumnPosition(baseDepth, i);
                float dist = Vector3.Distance(worldPoint, columnPoint);
                if (dist < shortestDist)
                {
                    closestColumn = i;
                    shortestDist = dist;
                }
            }

            return closestColumn;
        }

        public int GetColumnFromWorldPoint(Vector3 point)
        {
            point.y = transform.position.y;

            float shortestDist = float.MaxValue;
            int closestColumn = 0;

            for (int i = 0; i < _nbColumns; ++i)
            {
                Vector3 columnPoint = ProjectColumnPosition(point, i);
                float dist = Vector3.Distance(point, columnPoint);

                // The strict comparison keeps the lower index on ties; with zero columns the
                // result is 0.
                if (dist < shortestDist)
                {
                    closestColumn = i;
                    shortestDist = dist;
                }
            }
            return closestColumn;
        }
    }
}
