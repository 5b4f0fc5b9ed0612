/*
 * Ties a Hero to the rider model, mounts the hero's equipment on it and drives its Animator's
 * Moving and Sprinting bools and death trigger.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// The hero riding the horse in the horse game: wears the hero's equipment and plays the rider's animations.
    /// </summary>
    public class HorseHeroController : MonoBehaviour
    {
        [HideInInspector]
        public Hero Hero;

        private Animator animator;

        /// <summary>
        /// Looks the Animator up on first use and caches it. While none is found it looks again on
        /// each access, and the animation setters then do nothing.
        /// </summary>
        private Animator Anim
        {
            get
            {
                if (animator == null)
                {
                    animator = GetComponent<Animator>();
                }
                return animator;
            }
        }

        public void SetHero(Hero hero)
        {
            Hero = hero;

            // A failure to mount equipment is only logged. Hero stays set and the rider still
            // animates without the equipment.
            try
            {
                HeroInitializer.MountEquipments(gameObject, hero);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Horse hero equipment not mounted: " + ex);
            }
        }

        public void SetMoving(bool isMoving)
        {
            if (Anim != null) Anim.SetBool("Moving", isMoving);
        }

        public void SetSprinting(bool isSprinting)
        {
            if (Anim != null) Anim.SetBool("Sprinting", isSprinting);
        }

        public void DeathAnimation()
        {
            if (Anim != null)
            {
                Anim.SetBool("Moving", false);
                Anim.SetTrigger("DeathTrigger");
            }
        }
    }
}
