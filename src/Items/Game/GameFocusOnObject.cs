/*
 * Turns a child collider into a trigger region that reacts only to the hero. On the hero's first
 * entry it raises OnActivated with this component and destroys the whole object.
 */
using System;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Game
{
    public class GameFocusOnObject : MonoBehaviour
    {
        public delegate void OnActivatedDelegate(GameFocusOnObject focusObj);

        public event OnActivatedDelegate OnActivated;

        public string FocusObjectId;
        public bool AllowRespawn;
        public GameObject FocusObject;

        void Awake()
        {
            try
            {
                // Only the first collider found on this object or its children becomes the
                // trigger.
                var ct = GetComponentInChildren<Collider>();

                if (ct != null)
                {
                    // The trigger component is added to the collider's own object and filtered to
                    // the hero layer mask.
                    ct.gameObject.AddComponent<RegionTriggerController>()
                        .SetMask(XQContext.Layers.HeroMask).TriggerEnterered += TriggerRegion_TriggerEnterered;
                }
                else
                {
                    LogHelper.LogDebug("ATTENTION! GameFocusOnObject without collider!");
                }
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error: " + e);
            }
        }

        private bool TriggerRegion_TriggerEnterered(GameObject me, Collider other)
        {
            try
            {
                // Handlers run before the object is destroyed, so they can still read
                // FocusObjectId and FocusObject from it.
                if (OnActivated != null)
                {
                    OnActivated(this);
                }

                // trigger dissappear
                Destroy(gameObject);
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error: " + e);
            }

            return true;
        }
    }
}
