/*
 * Raises TriggerEnterered when a collider whose layer passes the mask enters this object's
 * trigger, and stops raising it once a handler returns true.
 */
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class RegionTriggerController : MonoBehaviour
    {
        public LayerMask mask;
        public delegate bool TriggerEntereredDelegate(GameObject me, Collider other);
        public event TriggerEntereredDelegate TriggerEnterered;
        bool isTriggered;

        /// <summary>
        /// Returns itself so the mask can be set in the same expression that adds the component.
        /// </summary>
        public RegionTriggerController SetMask(LayerMask mask)
        {
            this.mask = mask;
            return this;
        }

        /// <summary>
        /// With several subscribers, only the last handler's return value decides the latch. A
        /// false return leaves the trigger armed for later entries.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (this.TriggerEnterered != null && !isTriggered && other != null && other.gameObject != null)
            {
                if (GameUtils.LayerInMask(other.gameObject.layer, mask))
                {
                    if (this.TriggerEnterered(this.gameObject, other))
                    {
                        isTriggered = true;
                    }
                }
            }
        }
    }
}
