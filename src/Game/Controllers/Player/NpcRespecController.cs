/*
 * An NPC that calls GameScene.RespecNpcActivated each time the hero enters a trigger on its own
 * object. It hides its hero and ally placeholders at Awake. After a random delay it plays one idle
 * trigger, and its public methods drive the talking, look-around, boring and bowing animator
 * parameters.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcRespecController : NpcSimpleController
    {
        public CharPlaceholder HeroPlaceholder;
        public CharPlaceholder AllyPlaceholder;

        protected override void Awake()
        {
            // base.Awake runs first so that Anim is set before anything here uses it.
            base.Awake();

            this.gameObject.AddComponent<RegionTriggerController>()
                .SetMask(XQContext.Layers.HeroMask)
                .TriggerEnterered += NpcRespecController_TriggerEnterered;

            // Both placeholders must be assigned; they start inactive.
            HeroPlaceholder.gameObject.SetActive(false);
            AllyPlaceholder.gameObject.SetActive(false);

        }

        // Start is called before the first frame update
        void Start()
        {
            //animations
            StartCoroutine(RandomAnimation());
        }

        bool NpcRespecController_TriggerEnterered(GameObject me, Collider other)
        {
            GameScene.Instance.RespecNpcActivated(this);
            return false;
        }

        private System.Collections.IEnumerator RandomAnimation()
        {
            // Next(4, 12) waits 4 to 11 whole seconds, then Next(2) picks LookAround or Boring;
            // the coroutine ends after that single animation.
            int waitSecs = XQGameContext.Rnd.Next(4, 12);
            yield return new WaitForSeconds(waitSecs);

            int rndAnimation = XQGameContext.Rnd.Next(2);
            if (rndAnimation == 0)
            {
                TriggerLookAround();
            }
            else if (rndAnimation == 1)
            {
                TriggerBoring();
            }
        }

        public void SetTalking(bool isTalking)
        {
            Anim.SetBool("IsTalking", isTalking);
        }

        public void TriggerLookAround()
        {
            Anim.SetTrigger("LookAroundTrigger");
        }

        public void TriggerBoring()
        {
            Anim.SetTrigger("BoringTrigger");
        }

        public void TriggerBowing()
        {
            Anim.SetTrigger("BowingTrigger");
        }

    }
}
