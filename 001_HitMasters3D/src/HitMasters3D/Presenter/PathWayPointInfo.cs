using System;
using Cinemachine;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    [Serializable]
    public class PathWayPointInfo
    {
        public CinemachinePath.Waypoint waypoint;

        public Vector3 worldPosition;

        public bool stop;

        [Space]
        public bool speedUp;

        /// <summary>
        /// The Inspector clamps values below 0.1; assignments from code are not clamped.
        /// </summary>
        [Min(0.1f)]
        public float speedMultiplier;
    }
}
