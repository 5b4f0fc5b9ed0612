using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// The dragon model of the dragon boss (driven by BossDragonController): turns its head to what it looks at
    /// and holds its breath fire while it is active.
    /// </summary>
    public class DragonController : MonoBehaviour
    {
        [Serializable]
        public class HeadLook
        {
            public Transform head;
            [HideInInspector]
            public Transform target;
        }

        /// <summary>
        /// head is set in the inspector, and target is set at runtime by BossDragonController.
        /// </summary>
        public HeadLook m_headLook = new HeadLook();

        /// <summary>
        /// The fire object of the current breath, kept from activation until it is destroyed here.
        /// </summary>
        private GameObject fire;

        /// <summary>
        /// Starts the breath with the given fire object, or ends the current one (its fire object is destroyed).
        /// </summary>
        public void SetFireActive(GameObject fireObject, bool active)
        {
            if (active)
            {
                fire = fireObject;
                if (fire != null)
                {
                    fire.SetActive(true);
                }
            }
            else
            {
                if (fire != null)
                {
                    Destroy(fire);
                }
                fire = null;
            }
        }

        /// <summary>
        /// Runs in LateUpdate so the turn is applied after animation has posed the head. Nothing
        /// happens unless both head and target are set.
        /// </summary>
        private void LateUpdate()
        {
            if (m_headLook.head != null && m_headLook.target != null)
            {
                m_headLook.head.LookAt(m_headLook.target);
            }
        }
    }
}
