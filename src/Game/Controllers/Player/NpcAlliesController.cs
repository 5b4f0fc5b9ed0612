/*
 * Manages a group of ally NPCs in the scene. Awake hooks a trigger that reacts only to the hero
 * and hides two placeholders. Start shows every ally except the one matching the current ally
 * type. When the hero enters the trigger, the game scene is notified with this controller.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcAlliesController : MonoBehaviour
    {
        public GameObject trigger;

        public CharPlaceholder HeroPlaceholder;
        public CharPlaceholder AllyPlaceholder;

        public NpcAllyController[] allies;

        private void Awake()
        {
            // The trigger field must be assigned in the inspector; if it is null, Awake throws
            // here.
            this.trigger.AddComponent<RegionTriggerController>().SetMask(XQContext.Layers.HeroMask).TriggerEnterered += NpcAlliesController_TriggerEnterered;

            this.HeroPlaceholder.gameObject.SetActive(false);
            this.AllyPlaceholder.gameObject.SetActive(false);
        }

        private void Start()
        {
            InitAllies();
        }

        public void InitAllies()
        {
            if (this.allies != null)
            {
                foreach (var ally in allies)
                {
                    // When there is no current ally, every ally is shown.
                    if (XQContext.Ally != null && XQContext.Ally.AllyType == ally.AllyType)
                    {
                        ally.gameObject.SetActive(false); //current ally
                    }
                    else
                    {
                        ally.gameObject.SetActive(true); //not current ally
                    }
                }
            }
        }

        private bool NpcAlliesController_TriggerEnterered(GameObject me, Collider other)
        {
            GameScene.Instance.AlliesNpcActivated(this);
            return false;
        }
    }
}
