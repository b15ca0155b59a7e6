// Stand-in for the Shapes plug-in: a polyline whose points are stored; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Shapes
{
    public struct PolylinePoint
    {
        public Vector3 point;

        public PolylinePoint(Vector3 point) => this.point = point;
    }

    public class Polyline : MonoBehaviour
    {
        public List<PolylinePoint> points = new List<PolylinePoint>();

        public void SetPointPosition(int index, Vector3 position) => points[index] = new PolylinePoint(position);
    }
}
