using System;
using Cinemachine;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    [Serializable]
    public class WayPointInfo
    {
        /// <summary>
        /// Same shape as PathWayPointInfo, but holds a CinemachineSmoothPath waypoint.
        /// </summary>
        public CinemachineSmoothPath.Waypoint waypoint;

        public Vector3 worldPosition;

        public bool stop;

        [Space]
        public bool speedUp;

        [Min(0.1f)]
        public float speedMultiplier;
    }
}
