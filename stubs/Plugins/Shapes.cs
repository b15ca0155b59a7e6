// Stand-in for the Shapes plug-in: a polyline with its list of points; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Shapes
{
    public struct PolylinePoint
    {
    }

    public class Polyline : MonoBehaviour
    {
        public List<PolylinePoint> points = new List<PolylinePoint>();

        public void SetPointPosition(int index, Vector3 position) => points[index] = new PolylinePoint();
    }
}
