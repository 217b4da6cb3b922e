/*
 * Serializable per-waypoint settings for a CinemachineSmoothPath: world position, a stop flag, an
 * optional speed-up multiplier, and colors and sizes for drawing the point and its tangent as
 * gizmos.
 */
using System;
using Cinemachine;
using UnityEngine;

namespace HitMasters3D.Presenter
{
    [Serializable]
    public class WayPointInfo
    {
        public CinemachineSmoothPath.Waypoint waypoint;

        public Vector3 worldPosition;

        public bool stop;

        [Space]
        public bool speedUp;

        /// <summary>
        /// Min only limits inspector edits; code can still assign a smaller value.
        /// </summary>
        [Min(0.1f)]
        public float speedMultiplier;

        [Space]
        public Color pointColor = Color.white;
        public float pointGizmosSize = 0.2f;
        public Color tangentColor = Color.black;
        public float tangentGizmosDistance = 0.5f;
        public float tangentGizmosSize = 0.1f;

        /// <summary>
        /// Read-only alias returning the same waypoint field.
        /// </summary>
        public CinemachineSmoothPath.Waypoint point => waypoint;

        public WayPointInfo()
        {
        }

        public WayPointInfo(CinemachineSmoothPath.Waypoint point)
        {
            waypoint = point;
        }
    }
}
