using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// The path through the current track patch: a line of checkpoints the player runs along.
    /// Distances on the path are measured from the start of the current patch.
    /// </summary>
    public class CheckPointsMainCS : MonoBehaviour
    {
        private readonly List<Vector3> checkPoints = new List<Vector3>();
        private PatchesRandomizerCS patchesRandomizer;

        private Vector2 currentMidPoint;
        private Vector3 currentDirection = new Vector3(0, 0, 1);
        private float currentAngle;

        public void Initialize()
        {
            patchesRandomizer = GetComponent<PatchesRandomizerCS>();
            checkPoints.Clear();
            currentMidPoint = Vector2.zero;
            currentDirection = new Vector3(0, 0, 1);
            currentAngle = 0;
        }

        /// <summary>
        /// Sets the checkpoints of the patch the player is running on (world positions, in order).
        /// </summary>
        public void SetPatchCheckPoints(List<Vector3> points)
        {
            checkPoints.Clear();
            checkPoints.AddRange(points);
        }

        /// <summary>
        /// Moves along the path by the forward speed; passes on to the next patch at the end of the current one.
        /// </summary>
        /// <returns>The new distance on the path of the current patch.</returns>
        public float SetNextMidPointandRotation(float distanceOnPath, float forwardSpeed)
        {
            float distance = distanceOnPath + forwardSpeed;
            float length = GetPathLength(checkPoints);

            while (patchesRandomizer != null && length > 0 && distance > length)
            {
                distance -= length;
                patchesRandomizer.NextPatch();
                length = GetPathLength(checkPoints);
            }

            Vector3 direction;
            Vector3 point = GetPointAt(checkPoints, distance, out direction);

            currentMidPoint = new Vector2(point.x, point.z);
            currentDirection = direction;
            // counter-clockwise angle of the direction seen from above (0 = along +Z)
            currentAngle = -(float)(Math.Atan2(direction.x, direction.z) * 180.0 / Math.PI);

            return distance;
        }

        public float getCurrentAngle()
        {
            return currentAngle;
        }

        public Vector3 getCurrentDirection()
        {
            return currentDirection;
        }

        public Vector2 GetCurrentMidPoint()
        {
            return currentMidPoint;
        }

        /// <summary>
        /// Length of a path of checkpoints.
        /// </summary>
        public static float GetPathLength(List<Vector3> points)
        {
            float length = 0;
            for (int i = 1; i < points.Count; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
            return length;
        }

        /// <summary>
        /// The point at a distance along a path of checkpoints (past the end: along the last stretch) and the flat direction there.
        /// </summary>
        public static Vector3 GetPointAt(List<Vector3> points, float distance, out Vector3 direction)
        {
            direction = new Vector3(0, 0, 1);
            if (points.Count == 0)
            {
                return Vector3.zero;
            }
            if (points.Count == 1)
            {
                return points[0];
            }

            for (int i = 1; i < points.Count; i++)
            {
                Vector3 from = points[i - 1];
                Vector3 stretch = points[i] - from;
                float stretchLength = stretch.magnitude;

                if (distance <= stretchLength || i == points.Count - 1)
                {
                    if (stretchLength > 0)
                    {
                        direction = new Vector3(stretch.x, 0, stretch.z).normalized;
                        return from + stretch * (distance / stretchLength);
                    }
                    return from;
                }

                distance -= stretchLength;
            }

            return points[points.Count - 1];
        }
    }
}
