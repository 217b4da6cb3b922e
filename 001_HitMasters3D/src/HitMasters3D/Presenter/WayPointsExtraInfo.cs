/*
 * Holds per-waypoint settings for a CinemachineSmoothPath in a serialized list, each entry matched
 * to a waypoint by equality. At runtime, GetClosestStopPointInWorldSpace returns the entry of the
 * waypoint nearest a world position. In the editor, OnDrawGizmos adds entries for waypoints that
 * lack one and draws every waypoint and a tangent marker using the entry's colours and sizes;
 * InEditorUpdate removes entries that no waypoint matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cinemachine;

namespace HitMasters3D.Presenter
{
    [ExecuteInEditMode, RequireComponent(typeof(CinemachineSmoothPath))]
    public class WayPointsExtraInfo : MonoBehaviour
    {
        [SerializeField] 
        private bool save;

        [SerializeField] 
        private List<WayPointInfo> displayList;
        
        private CinemachineSmoothPath _smoothPath;
        private bool[] _options;

        /// <summary>
        /// Cached lazily; a destroyed or missing component fails the Unity object test and is
        /// fetched again.
        /// </summary>
        private CinemachineSmoothPath SmoothPath => _smoothPath ? _smoothPath : _smoothPath = GetComponent<CinemachineSmoothPath>();

        public WayPointInfo GetClosestStopPointInWorldSpace(Vector3 point)
        {
            // Searching the whole path gives a position in waypoint units, so rounding and
            // clamping pick the nearest waypoint: 0.7 gives index 1.
            var closest = SmoothPath.FindClosestPoint(point, 0, -1, 100);
            var index = Mathf.Clamp(Mathf.RoundToInt(closest), 0, SmoothPath.m_Waypoints.Length - 1);
            return GetPointData(SmoothPath.m_Waypoints[index]);
        }

        public WayPointInfo GetPointData(CinemachineSmoothPath.Waypoint point)
        {
            // Null when no entry holds this waypoint.
            return displayList.Find(item => item.point.Equals(point));
        }
        
        private void InEditorUpdate()
        {
            if (SmoothPath == null)
                return;

            if (displayList != null && displayList.Count > 0)
                RemovePointsFromDisplayList();
        }

        private void RemovePointsFromDisplayList()
        {
            // Keeps only entries whose point still equals some waypoint.
            displayList.RemoveAll(point => SmoothPath.m_Waypoints.All(thatPoint => !thatPoint.Equals(point.point)));
        }

        private void OnDrawGizmos()
        {
            if(SmoothPath == null)
                return;
            
            for (var i = 0; i < SmoothPath.m_Waypoints.Length; i++)
            {
                var wayPoint = SmoothPath.m_Waypoints[i];
                var info = displayList.Find(item => item.point.Equals(wayPoint));
                // A moved waypoint keeps its settings: the entry that no waypoint holds any more
                // takes its new point.
                if (info == null)
                    info = displayList.Find(item => SmoothPath.m_Waypoints.All(thatPoint => !thatPoint.Equals(item.point)));
                if (info == null)
                {
                    // Neither an exact match nor an orphaned entry exists, so a default entry
                    // joins the serialized list.
                    info = new WayPointInfo(wayPoint);
                    displayList.Add(info);
                }
                info.waypoint = wayPoint;

                var tangent = Vector3.zero;
                // A lone waypoint has no neighbour to take a tangent from.
                if (SmoothPath.m_Waypoints.Length < 2)
                    tangent = Vector3.zero;
                else if (i == 0)
                    tangent = Vector3.Normalize(SmoothPath.m_Waypoints[i + 1].position - wayPoint.position);
                else if(i == SmoothPath.m_Waypoints.Length - 1)
                    tangent = Vector3.Normalize(wayPoint.position - SmoothPath.m_Waypoints[i - 1].position);
                else
                {
                    var nextPoint = Vector3.Normalize(SmoothPath.m_Waypoints[i + 1].position - wayPoint.position);
                    var prePoint = Vector3.Normalize(wayPoint.position - SmoothPath.m_Waypoints[i - 1].position);

                    // Half of each unit direction is kept, so a straight run yields a unit tangent
                    // while a right-angle bend yields length about 0.71.
                    tangent = Vector3.Lerp(nextPoint, prePoint, 0.5f);
                }

                // Positions are stored local to this transform and drawn in world space.
                var wayPointPosition = transform.TransformPoint(wayPoint.position);

                Gizmos.color = info.pointColor;
                Gizmos.DrawSphere(wayPointPosition, info.pointGizmosSize);
                Gizmos.color = info.tangentColor;
                Gizmos.DrawSphere(wayPointPosition + (tangent * info.tangentGizmosDistance), info.tangentGizmosSize);
            }
        }

        [ContextMenu("For Debuging -> Clear Display List", false)]
        private void ClearDisplayList()
        {
            // Gizmo drawing recreates default entries afterwards.
            displayList.Clear();
        }
    }
}
