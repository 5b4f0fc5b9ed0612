/*
 * Applies one random rotation at Start, within plus or minus each axis maximum. With the defaults,
 * only the yaw changes, by up to 360 degrees either way.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{

    /// <summary>
    /// This component rotates the object randomly on start
    /// </summary>
    public class RandomRotate : MonoBehaviour
    {
        public float RotationMaxX;
        public float RotationMaxY = 360;
        public float RotationMaxZ;

        void Start()
        {
            float rndX = Random.Range(-RotationMaxX, RotationMaxX);
            float rndY = Random.Range(-RotationMaxY, RotationMaxY);
            float rndZ = Random.Range(-RotationMaxZ, RotationMaxZ);
            // Adds to the existing rotation in local space instead of replacing it.
            this.transform.Rotate(rndX, rndY, rndZ);
        }
    }
}
