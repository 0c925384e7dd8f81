// Stand-in for the road-building package (EasyRoads3Dv3): road objects whose markers are kept as a
// list of positions (no road mesh is built).
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    public class ERModularBase : MonoBehaviour
    {
    }

    public class ERRoad
    {
        private readonly List<Vector3> m_Markers = new List<Vector3>();

        public int GetMarkerCount() => m_Markers.Count;

        public void AddMarker(Vector3 position) => m_Markers.Add(position);

        public void DeleteMarker(int index) => m_Markers.RemoveAt(index);

        public void SetMarkerPosition(int index, Vector3 position) => m_Markers[index] = position;
    }

    public class ERModularRoad : MonoBehaviour
    {
        public ERRoad road = new ERRoad();
    }
}
