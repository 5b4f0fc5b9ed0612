/*
 * Attaches a hero-only region trigger to the Trigger object at Start. When the hero enters it, the
 * listed objects are switched on and off. Nothing is hooked if Trigger is unassigned.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    public class ActivateOnTrigger : MonoBehaviour
    {
        public GameObject Trigger;
        public GameObject[] ActivateObjects;
        public GameObject[] DeactivateObjects;

        void Awake()
        {
        }
        void Start()
        {
            InitController();
        }

        void InitController()
        {
            if (Trigger != null)
            {
                // The trigger component is added at runtime and filtered to the hero layer mask
                // before the handler is attached.
                Trigger.AddComponent<RegionTriggerController>()
                    .SetMask(XQContext.Layers.HeroMask)
                    .TriggerEnterered += ActivateOnTrigger_TriggerEnterered;
            }
        }

        private bool ActivateOnTrigger_TriggerEnterered(GameObject me, Collider other)
        {
            if (ActivateObjects != null)
            {
                foreach (var obj in ActivateObjects)
                {
                    obj.SetActive(true);
                }

                // Deactivation sits inside the same null check and runs after activation, so an
                // object listed in both arrays ends up inactive.
                foreach (var obj in DeactivateObjects)
                {
                    obj.SetActive(false);
                }
            }

            return true;
        }
    }
}
