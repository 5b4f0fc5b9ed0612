/*
 * Boss enemy whose breath spell runs as a timed sequence instead of the base cast. CastSpell takes
 * the breath AoE spell type, pays its cost, starts its cooldown and locks the boss for the whole
 * sequence, while PlayFireSpell flies up, spawns the fire projectile and lands. The child
 * DragonController is shared between them: PlayFireSpell gives it the fire and a head target, and
 * both the end of the sequence and Kill switch the fire off. Other spell types go to the base
 * class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Controllers.Weapon;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossDragonController : EnemyController
    {
        private const float TAKE_OFF_TIME = 1f;
        private const float FIRE_TIME = 5f;
        private const float LAND_TIME = 0.7f;
        /// <summary>
        /// 1 + 5 + 0.7 = 6.7 seconds, the span PlayFireSpell runs and the boss stays locked.
        /// </summary>
        private const float TOTAL_LENGTH = TAKE_OFF_TIME + FIRE_TIME + LAND_TIME;

        private DragonController dragon;


        protected override void SetupVisual()
        {
            // Looked up once here because PlayFireSpell and Kill both call into it.
            this.dragon = base.GetComponentInChildren<DragonController>();
            this.SetupAnimationClips(string.Empty);
        }

        public override void Kill()
        {
            base.Kill();

            // Ends a breath that is still burning if the boss dies mid-sequence; DragonController
            // destroys the fire object it holds.
            try
            {
                dragon.SetFireActive(null, false); ;
            }
            catch { } //solo para que BossGraveyard2 reanude su dialogo
        }

        public override void CastSpell(GameCardSpell spell, int castOption)
        {
            if (spell.SpellType == XQConsts.SpellCardTypes.EnemyStdBreathAoE)
            {
                // canAction is cleared before anything starts, and the caster effects are delayed
                // by the take-off time so they begin when the fire does.
                this.canAction = false;
                this.StartPausableCoroutine(this.PlayFireSpell(spell));
                this.StartCoroutine(this.CreateSpellCasterEffects(spell, TAKE_OFF_TIME));
                // Cost and cooldown are applied here because base.CastSpell is skipped for this
                // spell type.
                this.Char.RemoveMagicPoints(spell.MagicCost);
                spell.CurrentCooldown = spell.DisplayCooldownTime;

                float totalLength = BossDragonController.TOTAL_LENGTH;

                this.StartPausableCoroutine(this.LockMovementAndAttack(totalLength, false, null));
            }
            else
            {
                base.CastSpell(spell, castOption);
            }
        }

        private System.Collections.IEnumerator PlayFireSpell(GameCardSpell spell)
        {
            this.animatorSetBool("IsFlying", true);
            this.animatorSetTrigger("FlyTrigger");

            yield return new WaitForSeconds(TAKE_OFF_TIME);
            // IsPlaying is checked after each wait so no fire is spawned or reset once play has
            // stopped.
            if (this.IsPlaying)
            {
                try
                {
                    GameObject targetGo = this.GetAutoTarget(false, true);
                    // Falls back to the hero when no auto target is found.
                    if (targetGo == null)
                    {
                        targetGo = GameScene.Instance.heroController.gameObject;
                    }
                    dragon.m_headLook.target = targetGo.transform;

                    GameCardSpell spellClone = spell.CloneForCasting();
                    spellClone.ProjectileStats.ProjectileType = string.Empty; //para evitar que se lance desde aqui mismo
                    GameObject prefab = Resources.Load<GameObject>("Enemies/boss_dragon/Fire");
                    // The fire is parented to the boss, so it moves with it.
                    ProjectileController projectile = UnityEngine.Object.Instantiate<GameObject>(prefab, this.transform).GetComponent<ProjectileController>();
                    projectile.Initialize(this,
                        targetGo,
                        spellClone.ProjectileStats,
                        Vector3.zero,
                        spellClone,
                        Guid.NewGuid().ToString(),
                        1f,
                        false,
                        null);

                    this.dragon.SetFireActive(projectile.gameObject, true);
                }
                catch (Exception ex)
                {
                    // Errors are logged and the sequence still waits and lands.
                    LogHelper.LogDebug("Dragon error: " + ex);
                }
            }

            yield return new WaitForSeconds(FIRE_TIME);
            if (this.IsPlaying)
            {
                this.dragon.SetFireActive(null, false);
                this.animatorSetBool("IsFlying", false);
                dragon.m_headLook.target = null;
            }

            yield return new WaitForSeconds(LAND_TIME);
        }
    }
}
