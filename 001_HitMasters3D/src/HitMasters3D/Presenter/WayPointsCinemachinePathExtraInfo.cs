/*
 * Keeps per-waypoint settings for a CinemachinePath in a serialized list, matched to waypoints by
 * equality. At runtime, callers ask for the entry of the waypoint nearest a world position, or for
 * an index that depends on which side of the world origin's z the nearest path point lies. In the
 * editor, OnDrawGizmos creates entries for new waypoints and draws each waypoint and its tangent
 * with the entry's colours and sizes, while InEditorUpdate drops entries no waypoint matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cinemachine;

namespace HitMasters3D.Presenter
{
    [ExecuteInEditMode, RequireComponent(typeof(CinemachinePath))]
    public class WayPointsCinemachinePathExtraInfo : MonoBehaviour
    {
        [SerializeField] 
        private bool save;

        [SerializeField] 
        private List<PathWayPointInfo> displayList;
        
        private CinemachinePath _path;
        private bool[] _options;

        private float _previousSpeedMultiplier;

        /// <summary>
        /// The Unity object test fetches the component again when the cached one is missing or
        /// destroyed.
        /// </summary>
        private CinemachinePath Path => _path ? _path : _path = GetComponent<CinemachinePath>();

        public PathWayPointInfo GetClosestStopPointInWorldSpace(Vector3 point)
        {
            // A radius of -1 searches the whole path, 100 steps per segment, and returns a path
            // position in waypoint units, so rounding picks the nearest waypoint: 2.4 gives index
            // 2, 2.6 gives 3.
            var wayPoint = Path.FindClosestPoint(point, 0, -1, 100);
            var index = Mathf.Clamp(Mathf.RoundToInt(wayPoint), 0, Path.m_Waypoints.Length - 1);

            return GetPointData(Path.m_Waypoints[index]);
        }

        public int GetRelatedPointInWorldSpace(Vector3 point, int currentIndex)
        {
            var closest = Path.FindClosestPoint(point, 0, -1, 100);
            // EvaluatePosition returns a world-space point, and only the sign of its z is used
            // below.
            var closestPoint = Path.EvaluatePosition(closest);
            
            var result = 0;
            // With currentIndex 2, a z of -1 returns 3, a z of 1 returns 2, and a z of exactly 0
            // returns 0.
            if (closestPoint.z < 0)
                result = currentIndex + 1;
            else if (closestPoint.z > 0)
                result = currentIndex;
            
            return result;
        }

        public PathWayPointInfo GetPointData(CinemachinePath.Waypoint point)
        {
            // Returns null when no entry holds this waypoint.
            return displayList.Find(item => item.point.Equals(point));
        }
        
        private void InEditorUpdate()
        {
            if (Path == null)
                return;

            if (displayList != null && displayList.Count > 0)
                RemovePointsFromDisplayList();
        }

        private void RemovePointsFromDisplayList()
        {
            // Removes each entry whose point equals none of the current waypoints.
            displayList.RemoveAll(point => Path.m_Waypoints.All(thatPoint => !thatPoint.Equals(point.point)));
        }

        private void OnDrawGizmos()
        {
            if(Path == null)
                return;
            
            for (var i = 0; i < Path.m_Waypoints.Length; i++)
            {
                var wayPoint = Path.m_Waypoints[i];
                var info = displayList.Find(item => item.point.Equals(wayPoint));
                // A moved waypoint keeps its settings: the entry that no waypoint holds any more
                // takes its new point.
                if (info == null)
                    info = displayList.Find(item => Path.m_Waypoints.All(thatPoint => !thatPoint.Equals(item.point)));
                if (info == null)
                {
                    // No entry fits, so a default one is added to the serialized list.
                    info = new PathWayPointInfo(wayPoint);
                    displayList.Add(info);
                }
                info.waypoint = wayPoint;

                var tangent = Vector3.zero;
                // A lone waypoint has no neighbour to take a tangent from.
                if (Path.m_Waypoints.Length < 2)
                    tangent = Vector3.zero;
                else if (i == 0)
                    tangent = Vector3.Normalize(Path.m_Waypoints[i + 1].position - wayPoint.position);
                else if(i == Path.m_Waypoints.Length - 1)
                    tangent = Vector3.Normalize(wayPoint.position - Path.m_Waypoints[i - 1].position);
                else
                {
                    var nextPoint = Vector3.Normalize(Path.m_Waypoints[i + 1].position - wayPoint.position);
                    var prePoint = Vector3.Normalize(wayPoint.position - Path.m_Waypoints[i - 1].position);

                    // Interior points average the normalized incoming and outgoing directions
                    // without normalizing again: a right-angle turn from (0,0,1) to (1,0,0) gives
                    // (0.5,0,0.5), length about 0.71, so the tangent marker sits closer at sharp
                    // bends.
                    tangent = Vector3.Lerp(nextPoint, prePoint, 0.5f);
                }

                // Waypoint positions are local to this transform.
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
            // The next gizmo draw fills the list again with default entries.
            displayList.Clear();
        }
    }
}
