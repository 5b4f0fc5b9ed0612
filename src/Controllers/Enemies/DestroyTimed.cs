/*
 * Destroys the whole game object DestroyTime seconds after Start, five by default.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class DestroyTimed : MonoBehaviour
    {
        public float DestroyTime = 5.0f;

        void Start()
        {
            Destroy(gameObject, DestroyTime);
        }
    }
}
