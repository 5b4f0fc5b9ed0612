/*
 * Passes DestroyTime to DestroyFromPool on every enable, including when a pooled object is reused.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class DestroyFromPoolTimed : MonoBehaviour
    {
        public float DestroyTime = 5.0f;

        void OnEnable()
        {
            this.DestroyFromPool(DestroyTime);
        }
    }
}
