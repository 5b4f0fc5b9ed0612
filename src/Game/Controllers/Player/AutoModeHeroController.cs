/*
 * Drives the hero without player input by steering a NavMeshAgent, which replaces any
 * NavMeshObstacle during initialization. Each frame, Update copies the agent's velocity into
 * animator parameters, handles a cast request from the input engine and runs a timed auto-spell
 * scan. CheckForEnemies is called from outside; it picks a target and either attacks or moves the
 * agent toward it. canAction and isRolling are gates shared by all of these: FrontRoll clears
 * canAction and sets isRolling for the length of the roll animation, which blocks movement,
 * targeting and spell casting. Once StopAgent has stopped the agent, SetAgentPaused does nothing
 * until ResumeAgent runs.
 */
using com.ootii.Actors;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Game.Scenes;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class AutoModeHeroController : HeroController
    {
        public NavMeshAgent agent;

        /// <summary>
        /// Seconds between auto-spell scans; checkSpellTime counts frame time up toward this value.
        /// </summary>
        protected float checkSpellInterval = 2.5f;
        protected float checkRollInterval = 5f;

        protected float checkSpellTime;

        /// <summary>
        /// Last object returned by the closest-target search. CheckForEnemies keeps chasing it
        /// while it is alive, even when a later search finds nothing.
        /// </summary>
        private GameObject currentTarget;
        
        protected float lastRollTime;

        /// <summary>
        /// Runs its setup only while isInitialized is false. The mount points lookup falls back to
        /// child objects when the hero's own object has none.
        /// </summary>
        protected override void Initialize()
        {
            if (!isInitialized)
            {
                inputEngine = new Assets.Scripts.Engine.Input.InputEngine();

                cc = GetComponent<CharacterController>();

                targetController = gameObject.AddComponent<TargetController>();

                mountPoints = gameObject.GetComponent<MountPoints>();
                if (mountPoints == null)
                    mountPoints = gameObject.GetComponentInChildren<MountPoints>();

                Visual = gameObject.FindByName("Model");

                //disable obstacles
                var obstacle = gameObject.GetComponent<NavMeshObstacle>();
                // The obstacle is disabled and destroyed before the agent is added, so only the
                // agent represents the hero on the navmesh.
                if (obstacle != null)
                {
                    obstacle.enabled = false;
                    Destroy(obstacle);
                }

                // The agent takes its radius and height from the CharacterController so its
                // avoidance footprint matches the collider. runSpeed is set before agent.speed, so
                // the agent moves at 6.5.
                agent = gameObject.AddComponent<NavMeshAgent>();
                agent.radius = cc.radius;
                agent.height = cc.height;
                agent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
                this.runSpeed = 6.5f;
                agent.speed = runSpeed;
                agent.acceleration = 12f;

                base.Initialize();
            }
        }

        protected override void Update()
        {
            if (isInitialized)
            {
                RunBaseUpdate();

                inputEngine.Update();

                //controls animations
                if (animators != null && animators.Count > 0)
                {
                    if (canAction)
                    {
                        // Moving becomes true for any nonzero agent speed, however small.
                        animatorSetFloat("MoveSpeed", agent.velocity.magnitude);
                        animatorSetBool("Moving", agent.velocity.magnitude > 0);
                    }

                    // A cast request sets canAction and isGrounded to true before Cast runs,
                    // whatever their earlier state was.
                    if (inputEngine.InputCast)
                    {
                        canAction = true;
                        isGrounded = true;
                        Cast(inputEngine.CastOption);
                    }
                }

                // Runs every frame, even when there are no animators; its own timer limits the
                // actual scans to one per interval.
                CheckSpells();
            }
        }

        protected override void FixedUpdate()
        {
            CheckForGrounded();
        }

        /// <summary>
        /// This empty override replaces the base LateUpdate, so nothing runs in that phase for this
        /// hero.
        /// </summary>
        protected override void LateUpdate()
        {
        }

        #region ai controller

        /// <summary>
        /// Returns true only when the hero is not rolling, the agent accepts the destination and a
        /// path already exists. In every other case the result is false.
        /// </summary>
        public bool MoveToTarget(GameObject target)
        {
            if (!isRolling)
            {
                if (agent.SetDestination(target.transform.position))
                {
                    if (agent.hasPath)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The timer stops growing at the interval. While canAction is false it waits there, so a
        /// scan runs on the first frame actions are allowed again. Each scan resets the timer
        /// whether or not a spell fires. A scan casts at most one spell: the first non-passive
        /// spell in list order that passes, sent to CastSpell with its 1-based slot i+1.
        /// </summary>
        private bool CheckSpells()
        {
            if (checkSpellTime < checkSpellInterval)
            {
                checkSpellTime += Time.deltaTime;
            }

            if (canAction)
            {
                if (Hero.Spells != null && Hero.Spells.Count > 0)
                {
                    if (checkSpellTime >= checkSpellInterval)
                    {
                        checkSpellTime = 0;
                        for (int i = 0; i < Hero.Spells.Count; i++)
                        {
                            GameCardSpell spell = Hero.Spells[i];
                            if (!spell.IsPassive)
                            {
                                if (spell.IsToggle)
                                {
                                    // An auto percentage of 0 switches the toggle off. Otherwise
                                    // magic works as a band: at 8% the toggle goes off, at 35% it
                                    // goes on, and at 20% it keeps its current state.
                                    int autoPct = XQContext.GetAutoSpellPct(spell.SpellType);
                                    if (autoPct == 0)
                                    {
                                        spell.IsToggleActive = false;
                                    }
                                    else
                                    {
                                        if (Hero.GetCurrentMagicPct() <= 10)
                                            spell.IsToggleActive = false;
                                        else if (Hero.GetCurrentMagicPct() >= 30)
                                            spell.IsToggleActive = true;
                                    }
                                }
                                else if (Hero.MPCurrent >= spell.MagicCost && spell.CurrentCooldown == 0)
                                {
                                    int autoPct = XQContext.GetAutoSpellPct(spell.SpellType);
                                    // rnd falls in 1..100 and must be below autoPct. For autoPct
                                    // 50 that passes on 1..49, so 49 of 100 draws. The conditions
                                    // are checked only after the roll passes.
                                    int rnd = XQGameContext.Rnd.Next(1, 101);
                                    if (rnd < autoPct && CheckSpellConditions(spell))
                                    {
                                        CastSpell(spell, i + 1);
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        private bool CheckSpellConditions(GameCardSpell spell)
        {
            CharBaseController target = null;
            bool canCast = false;

            // Enemy and ally spells need a character within AIDistance. Any other target kind
            // skips the search and leaves target null.
            if (spell.AITarget == GameCardSpell.SpellTargets.Enemy)
            {
                target = GetTargetForSpellInRange(true, spell.AIDistance);
                canCast = (target != null);
            }
            else if (spell.AITarget == GameCardSpell.SpellTargets.Ally)
            {
                target = GetTargetForSpellInRange(false, spell.AIDistance);
                canCast = (target != null);
            }
            else
            {
                canCast = true;
            }

            if (canCast)
            {
                //additional conditions
                if (spell.MainEffect.EffectType == GameCardSpell.EffectTypes.Summon ||
                    spell.MainEffect.EffectType == GameCardSpell.EffectTypes.SummonAllyTimed)
                {
                    //dont summon if summon already exists
                    if (GameScene.Instance.HasSummons(Char.CharId))
                    {
                        return false;
                    }
                }
                else if (spell.MainEffect.EffectType == GameCardSpell.EffectTypes.RestoreHP)
                {
                    //dont restore if enough hp
                    if (target == null || target.Char.GetCurrentHealthPct() > 70)
                    {
                        return false;
                    }
                }
                else
                {
                    //dont add effect if the effect is already on target (effect of type over time)
                    var effectOverTime = spell.Effects.Where(x => x.Length == GameCardSpell.SpellLengths.OverTime).FirstOrDefault();
                    if (effectOverTime != null && target != null && target.Char.HasSpellEffectByType(effectOverTime.EffectType))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches from 1.5 units above the hero, using the enemy or ally layer mask. Returns the
        /// first element in whatever order the search yields, or null when nothing is in range.
        /// </summary>
        protected CharBaseController GetTargetForSpellInRange(bool isEnemy, float distance)
        {
            var chars = AIUtils.GetCharactersInRange(transform, new Vector3(0f, 1.5f, 0), distance, (isEnemy ? Zenvodor.XQuestARPG1.Common.XQContext.Layers.HeroSpellEnemyTargetMask : Zenvodor.XQuestARPG1.Common.XQContext.Layers.HeroSpellAllyTargetMask), false);
            if (chars != null && chars.Count > 0)
            {
                var target = chars[0];
                if (target != null)
                    return target;
            }
            return null;
        }

        public bool CheckForEnemies()
        {
            if (isRolling) return false;

            if (Hero.Weapon != null)
            {
                // The search covers a full 360 degrees out to 18 units, and the current target is
                // passed in.
                float distance = 18;

                var offset = new Vector3(0, 1f, 0);
                var target = AIUtils.GetClosestAttackTarget(transform, offset, 360, distance, XQContext.Layers.HeroAttackTargetMask, offset, XQContext.Layers.HeroAttackIgnoreMask, true, currentTarget, Hero.Weapon.IsRanged);
                
                if (target != null)
                {
                    currentTarget = target;

                    var targetController = target.GetComponent<CharBaseController>();
                    if (targetController != null)
                    {
                        // For a living target the hero turns to face it and acts only when
                        // canAction is true. Otherwise the agent is paused, keeping its path.
                        // Either way the method returns true.
                        if (targetController.Char.Status != XQConsts.CharStatuses.Dead)
                        {
                            SetCurrentTarget(target);
                            transform.LookAt(target.transform);

                            if (canAction)
                            {
                                SetAgentPaused(false);
                                if (!CheckRoll())
                                {
                                    if (Weapon1.Equipment.IsRanged)
                                    {
                                        //calculated ideal attack distance
                                        float attackDistance = GetRangedAttackDistance();
                                        // Attacks only from inside 80% of the ideal ranged
                                        // distance, for example 10 becomes 8. Line of sight is
                                        // tested in a 300-degree cone.
                                        attackDistance *= 0.8f;

                                        //is in range, and can see target
                                        var targetsInSight = AIUtils.GetObjectsInSight(transform, XQConsts.CharParams.SightOffset, 300, attackDistance, AttackTargetMask, XQConsts.CharParams.TargetOffset, XQContext.Layers.HeroAttackIgnoreMask, false, false);
                                        if (targetsInSight.Count > 0 && targetsInSight.Contains(target))
                                        {
                                            // The agent stops before attacking. Otherwise
                                            // ResumeAgent clears the old path before
                                            // SetDestination sets the new one.
                                            StopAgent();
                                            AttackRanged();
                                        }
                                        else
                                        {
                                            //reposition to attack range, has no line of sight
                                            ResumeAgent();
                                            agent.SetDestination(target.transform.position);
                                        }
                                    }
                                    else
                                    {
                                        float acceptableMeleeRange;
                                        float angle = Char.Weapon.GetMeleeAttackAngle(out acceptableMeleeRange);

                                        //is in angle and in range
                                        var targetsInSight = AIUtils.GetObjectsInSight(transform, XQConsts.CharParams.SightOffset, angle, GetMeleeAttackDistance() * 0.8f, AttackTargetMask, XQConsts.CharParams.TargetOffset, AttackMeleeIgnoreMask, true, false);
                                        if (targetsInSight.Count > 0 && targetsInSight.Contains(target))
                                        {
                                            StopAgent();

                                            AttackMelee();
                                        }
                                        else
                                        {
                                            //reposition to attack range
                                            ResumeAgent();
                                            agent.SetDestination(target.transform.position);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                SetAgentPaused(true);
                            }
                            return true;
                        }
                    }

                    target = null;
                }
                else if (currentTarget != null)
                {
                    var targetController = currentTarget.GetComponent<CharBaseController>();
                    if (targetController != null)
                    {
                        if (targetController.Char.Status != XQConsts.CharStatuses.Dead)
                        {
                            if (canAction)
                            {
                                //reposition current target
                                ResumeAgent();
                                SetAgentPaused(false);
                                agent.SetDestination(currentTarget.transform.position);
                            }
                            else
                            {
                                SetAgentPaused(true);
                            }
                            return true;
                        }
                    }
                }
            }

            // Reached while rolling, without a weapon, or when the target is dead or has no
            // CharBaseController.
            return false;
        }

        #endregion ai controller

        private bool CheckRoll()
        {
            return false;
        }

        /// <summary>
        /// A coroutine that holds both gates for the roll. Root motion moves the hero while the
        /// agent is paused, and afterwards the agent, root motion and flags are put back.
        /// </summary>
        public override System.Collections.IEnumerator FrontRoll()
        {
            animatorApplyRootMotion(true);
            animatorSetTrigger("RollTrigger");
            isRolling = true;

            canAction = false;

            //disable moving
            SetAgentPaused(true);

            // Next(1, 4) yields 1 to 3, each a third of the time: 1 turns the hero 180 degrees, 2
            // turns it 90 and 3 turns it -90.
            int randomRoll = XQGameContext.Rnd.Next(1, 4);
            if (randomRoll == 1)
                transform.Rotate(0, 180, 0);
            else if (randomRoll == 2)
                transform.Rotate(0, 90, 0);
            else
                transform.Rotate(0, -90, 0);
            
            float animationLength = animations.GetBaseLength("Roll-Forward");
            // A zero clip length falls back to 1 second, so the roll gates last at least that
            // long.
            if (animationLength == 0)
                animationLength = 1f;

            yield return new WaitForSeconds(animationLength);

            isRolling = false;
            canAction = true;

            SetAgentPaused(false);

            animatorApplyRootMotion(false);
        }

        #region agent

        /// <summary>
        /// Does nothing on a stopped agent. Otherwise it turns the transform's position and
        /// rotation updates off or on while leaving the path intact, writing only flags that
        /// change.
        /// </summary>
        public virtual void SetAgentPaused(bool paused)
        {
            if (!agent.isStopped)
            {
                var val = !paused;
                if (agent.updatePosition != val)
                {
                    agent.updatePosition = val;
                }

                if (agent.updateRotation != val)
                {
                    agent.updateRotation = val;
                }
            }
        }

        /// <summary>
        /// Clears the path, marks the agent stopped and detaches it from the transform. This
        /// stopped state is what SetAgentPaused skips and what ResumeAgent looks for.
        /// </summary>
        public virtual void StopAgent()
        {
            if (agent != null && agent.enabled)
            {
                if (!agent.isStopped)
                {
                    agent.ResetPath();
                    agent.isStopped = true;
                    agent.updatePosition = false;
                    agent.updateRotation = false;
                }
            }
        }

        /// <summary>
        /// Acts only on a stopped agent. It turns the component off and on, restores movement and
        /// transform updates, and clears the path, so callers must set a new destination
        /// afterwards.
        /// </summary>
        public virtual void ResumeAgent()
        {
            if (agent != null && agent.enabled)
            {
                if (agent.isStopped)
                {
                    agent.enabled = false;
                    agent.enabled = true;
                    agent.isStopped = false;
                    agent.updatePosition = true;
                    agent.updateRotation = true;
                    agent.ResetPath();
                }
            }
        }

        #endregion agent

        #region revive

        /// <summary>
        /// Rebuilds the animators and resumes the agent before enabling actions again.
        /// </summary>
        public void Revive()
        {
            InitAnimators();

            ResumeAgent();

            canAction = true;
        }

        #endregion revive
    }
}
