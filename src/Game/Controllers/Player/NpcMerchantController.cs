/*
 * Controls the merchant NPC. Awake adds a trigger that reacts only to the hero and hides two
 * placeholders. Entering the trigger reports the merchant to the game scene. Start schedules one
 * random idle animation after a short wait, and the public methods drive the animator parameters
 * directly.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;
using System.Collections;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcMerchantController : NpcSimpleController
    {
        public CharPlaceholder HeroPlaceholder;
        public CharPlaceholder AllyPlaceholder;

        protected override void Awake()
        {
            base.Awake();
            this.gameObject.AddComponent<RegionTriggerController>().SetMask(XQContext.Layers.HeroMask).TriggerEnterered += NpcMerchantController_TriggerEnterered;
            this.HeroPlaceholder.gameObject.SetActive(false);
            this.AllyPlaceholder.gameObject.SetActive(false);
        }

        private void Start()
        {
            StartCoroutine(this.RandomAnimation());
        }

        private bool NpcMerchantController_TriggerEnterered(GameObject me, Collider other)
        {
            GameScene.Instance.MerchantActivated(this);
            return false;
        }

        /// <summary>
        /// Runs once per Start: after the wait it fires one of two triggers and ends without
        /// repeating.
        /// </summary>
        private IEnumerator RandomAnimation()
        {
            // The wait is a whole number of seconds, because the integer draw is passed straight
            // to WaitForSeconds.
            var waitSecs = XQGameContext.Rnd.Next(4, 12);
            yield return new WaitForSeconds(waitSecs);

            var rndAnimation = XQGameContext.Rnd.Next(2);

            if (rndAnimation == 0)
            {
                this.TriggerLookAround();
            }
            else if (rndAnimation == 1)
            {
                this.TriggerBoring();
            }
        }

        public void SetTalking(bool isTalking)
        {
            this.Anim.SetBool("IsTalking", isTalking);
        }

        public void TriggerLookAround()
        {
            this.Anim.SetTrigger("LookAroundTrigger");
        }

        public void TriggerBoring()
        {
            this.Anim.SetTrigger("BoringTrigger");
        }

        public void TriggerBowing()
        {
            this.Anim.SetTrigger("BowingTrigger");
        }
    }
}
