/*
 * Builds the scene's minimap icons, sets up the hero, ally, enemies and UI, and routes combat and
 * spell effects through the scene. Melee and ranged hits go through HandleAttack, which calls
 * CombatHandler only while GameStatus is Normal and then updates the current target and wakes
 * enemies. Spell effects are filtered by trigger and passed to ApplySpellEffects, which picks
 * targets and a delay for each effect and starts a coroutine that applies them. That coroutine
 * checks the caster and game status again, because both can change during the wait. InitTasksIcons
 * shares the amLocationTarget field and reads the scene's quest controllers, locations and
 * teleport. EnableUserIteraction switches input, camera, panels and enemy pausing together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using BaseUI = Zenvodor.XQuestARPG1.Items.Base.BaseUI;
using GameLocation = Zenvodor.XQuestARPG1.Items.Game.GameLocation;
using EnemyController = Zenvodor.XQuestARPG1.Controllers.Enemies.EnemyController;
using EnemyRegionSpawner = Zenvodor.XQuestARPG1.Controllers.Enemies.EnemyRegionSpawner;

namespace Zenvodor.XQuestARPG1.Game.Scenes
    {
    /// <summary>
    /// Main game scene where the main story and game is unfolding.
    /// </summary>
    public abstract partial class GameScene : Zenvodor.XQuestARPG1.Items.Base.BaseUIScene
        {
        /// <summary>
        /// Icons are only created when a minimap exists; with no minimap the method does nothing,
        /// including the task and location icons. Any exception is logged and swallowed, so a
        /// failure part way leaves the remaining icons uncreated.
        /// </summary>
        private void InitMiniMapIcons()
            {
            try
                {
                if (minimap != null)
                    {
                    // The false argument limits the search to NPCs active at this point; a
                    // merchant enabled later gets no icon from here. Respec and ally-hiring NPCs
                    // are searched the same way.
                    Controllers.Player.NpcMerchantController[] merchantControllers = this.gameObject.GetComponentsInChildren<Controllers.Player.NpcMerchantController>(false);
                    if (merchantControllers != null && merchantControllers.Length > 0)
                        {
                        foreach (Controllers.Player.NpcMerchantController mc in merchantControllers)
                            {
                            Engine.LevelHelper.CreateMinimapIcon(mc.gameObject, "merchant", false, false, null, null, null);
                            }
                        }

                    Controllers.Player.NpcRespecController[] respecControllers = this.gameObject.GetComponentsInChildren<Controllers.Player.NpcRespecController>(false);
                    if (respecControllers != null && respecControllers.Length > 0)
                        {
                        foreach (Controllers.Player.NpcRespecController rc in respecControllers)
                            {
                            Engine.LevelHelper.CreateMinimapIcon(rc.gameObject, "respec", false, false, null, null, null);
                            }
                        }

                    Controllers.Player.NpcAlliesController[] alliesControllers = this.gameObject.GetComponentsInChildren<Controllers.Player.NpcAlliesController>(false);
                    if (alliesControllers != null && alliesControllers.Length > 0)
                        {
                        foreach (Controllers.Player.NpcAlliesController ac in alliesControllers)
                            {
                            Engine.LevelHelper.CreateMinimapIcon(ac.gameObject, "hire_allies", false, false, null, null, null);
                            }
                        }

                    // Task and location icons are created after the NPC icons and before the ally
                    // and hero icons.
                    InitTasksIcons();

                    // The ally is optional, unlike the hero, whose controller is used without a
                    // null check; ReInitAlly creates the ally icon again when the ally changes.
                    if (allyController != null)
                        {
                        Engine.LevelHelper.CreateMinimapIcon(allyController.gameObject, "ally", true, true, null, null, null);
                        }

                    Engine.LevelHelper.CreateMinimapIcon(heroController.gameObject, "hero", true, true, null, null, null);
                    }
                }
            catch (System.Exception e)
                {
                Utilities.LogHelper.LogException(e);
                }
            }

        /// <summary>
        /// Creates icons for quest task targets, rescuable NPCs and location exits. A location that
        /// is the target of an active task gets only the task icon, not a second generic location
        /// icon.
        /// </summary>
        private void InitTasksIcons()
            {
            try
                {
                // Collects the ids of locations that already have an active task icon, so the
                // location pass below can skip them. Duplicate ids are harmless because the list
                // is only read with Contains.
                List<string> lnLocationIds = new List<string>();
                foreach (XQuestARPG1.Controllers.Props.QuestController questController in questControllers)
                    {
                    foreach (XQuestARPG1.Controllers.Props.QuestTaskController task in questController.Tasks)
                        {
                        // Tasks flagged HideMiniMapIcon are skipped entirely, whatever their
                        // completion condition.
                        if (!task.HideMiniMapIcon)
                            {
                            string iconType = string.Empty;
                            string indicatorType = string.Empty;
                            List<GameObject> targetObjects = new List<GameObject>();

                            indicatorType = "direction_indicator";
                            iconType = "quest_task";

                            // Only the first completion condition that is set picks the targets,
                            // in this order: trigger object, pickables, entering a location,
                            // teleporting back. A task with both a trigger and a location gets
                            // only the trigger icon.
                            if (task.CompleteOnTrigger != null)
                                {
                                targetObjects.Add(task.CompleteOnTrigger);
                                }
                            else if (task.CompleteOnPickablePicked != null)
                                {
                                // The icons go on the PickableObject components under the task,
                                // found even when inactive, and not on the
                                // CompleteOnPickablePicked object itself. A task with several
                                // pickables gets one icon per pickable.
                                XQuestARPG1.Controllers.Enemies.PickableObject[] pickables = task.GetComponentsInChildren<XQuestARPG1.Controllers.Enemies.PickableObject>(true);
                                foreach (XQuestARPG1.Controllers.Enemies.PickableObject p in pickables)
                                    {
                                    targetObjects.Add(p.gameObject);
                                    }
                                }
                            else if (!string.IsNullOrEmpty(task.CompleteOnLocationEnter))
                                {
                                // When several locations share the id, the last one in the
                                // locations list wins. The result is kept in the amLocationTarget
                                // field and overwritten by each task that completes on entering a
                                // location.
                                amLocationTarget = locations
                                    .Where(x => x.LocationId == task.CompleteOnLocationEnter)
                                    .LastOrDefault();
                                if (amLocationTarget != null)
                                    {
                                    // Only a task that is active in the hierarchy suppresses the
                                    // generic location icon; an inactive task still gets its exit
                                    // icon here, and the location keeps its normal icon as well.
                                    if (task.gameObject.activeInHierarchy)
                                        {
                                        lnLocationIds.Add(task.CompleteOnLocationEnter);
                                        }

                                    // The icon is placed on the location's exit object, which the
                                    // location pass below also uses.
                                    targetObjects.Add(amLocationTarget.Exit.gameObject);
                                    }
                                }
                            else if (task.CompleteOnTeleportBack && gameTeleport != null)
                                {
                                targetObjects.Add(gameTeleport.gameObject);
                                }

                            // Activator flags override the default quest_task icon and switch to
                            // the side indicator. A fight activator wins over a plain activator
                            // when both are set.
                            if (task.IsQuestFightActivator)
                                {
                                iconType = "fight_quest";
                                indicatorType = "direction_indicator_side";
                                }
                            else if (task.IsQuestActivator)
                                {
                                iconType = "quest_activator";
                                indicatorType = "direction_indicator_side";
                                }

                            // A task whose condition found no target, such as an unknown location
                            // id, creates no icon.
                            if (targetObjects.Count > 0)
                                {
                                foreach (GameObject targetObject in targetObjects)
                                    {
                                    Engine.LevelHelper.CreateMinimapIcon(targetObject, iconType, false, false, indicatorType, task.gameObject, null);
                                    }
                                }
                            }
                        }
                    }

                // Rescuable NPCs are searched including inactive ones, unlike the merchant, respec
                // and ally NPCs. Each gets a task icon with no linked task object.
                Controllers.Player.NpcRescuableController[] rescuables = this.gameObject.GetComponentsInChildren<Controllers.Player.NpcRescuableController>(true);
                foreach (Controllers.Player.NpcRescuableController rescuable in rescuables)
                    {
                    Engine.LevelHelper.CreateMinimapIcon(rescuable.gameObject, "quest_task", false, false, "direction_indicator", null, null);
                    }

                // Locations
                Zenvodor.XQuestARPG1.Items.Game.GameLocation[] sceneLocations = base.GetComponentsInChildren<Zenvodor.XQuestARPG1.Items.Game.GameLocation>();
                // GetComponentsInChildren is called here without an argument, so only active
                // locations get icons.
                if (sceneLocations != null && sceneLocations.Length > 0)
                    {
                    foreach (Zenvodor.XQuestARPG1.Items.Game.GameLocation location in sceneLocations)
                        {
                        // Skips locations already marked by an active task above. For example, if
                        // a task completes on entering a location, that location's exit shows only
                        // the quest_task icon.
                        if (!lnLocationIds.Contains(location.LocationId))
                            {
                            string iconType = string.Empty;
                            string indicatorType = null;
                            GameObject locationTarget = null;

                            // A non-repeatable location gets a no_quest_location icon only when
                            // IsLocationEnabled returns true, and never a direction indicator.
                            // When it returns false, locationTarget stays null and no icon is
                            // made.
                            if (XQContext.IsNonRepetableLocation(location.LocationId))
                                {
                                // if the location was already visited and is one-time only
                                // then it should indicate about it by the corresponding icon
                                if (XQContext.IsLocationEnabled(location.LocationId))
                                    {
                                    iconType = "no_quest_location";
                                    locationTarget = location.Exit;
                                    }
                                }
                            else
                                {
                                // If location is part of the quest then it should indicate about it 
                                // by the corresponding icon
                                if (XQContext.ActiveTask != null &&
                                    XQContext.ActiveTask.Info != null &&
                                    XQContext.ActiveTask.Info.TaskLocationId != this.SceneLocationId &&
                                    XQContext.ActiveTask.Info.TaskLocationId == location.LocationId)
                                    {
                                    // A location counts as the quest target only when the active
                                    // task points to it and not to the location of this scene. For
                                    // example, with TaskLocationId equal to this scene's
                                    // SceneLocationId, every other location falls through to the
                                    // plain location icon.
                                    indicatorType = "direction_indicator";
                                    iconType = "quest_task";
                                    }
                                else
                                    {
                                    iconType = "location";
                                    }

                                // Repeatable locations always get an icon on their exit, so the
                                // null check below only skips the non-repeatable cases.
                                locationTarget = location.Exit;
                                }

                            if (locationTarget != null)
                                {
                                // If the exit carries a DMMapIcon with a linked object, that
                                // object is passed to CreateMinimapIcon as its last argument;
                                // otherwise null is passed.
                                GameObject parentGameObject = null;
                                DMM.DMMapIcon mapIcon = locationTarget.GetComponent<DMM.DMMapIcon>();
                                if (mapIcon != null)
                                    {
                                    if (mapIcon.linkedGameObject != null)
                                        {
                                        parentGameObject = mapIcon.linkedGameObject;
                                        }
                                    }

                                Engine.LevelHelper.CreateMinimapIcon(locationTarget, iconType, false, false, indicatorType, null, parentGameObject);
                                }
                            }
                        }
                    }
                }
            catch (System.Exception e)
                {
                Utilities.LogHelper.LogException(e);
                }
            }

        /// <summary>
        /// Hides the enemy info panel, refreshes the actions panel, then disables its actions for
        /// scenes that disallow them. The refresh runs first, so the disable is applied to the
        /// refreshed panel.
        /// </summary>
        private void InitUI()
            {
            SetActive(enemyInfoPanel, false);

            actionsPanel.UpdateUI();
            if (IsActionsDisabledInScene)
                {
                actionsPanel.SetActionsEnabled(false);
                }
            }


        /// <summary>
        /// The hero comes from the current save slot in XQContext and is handed to the already
        /// placed heroController.
        /// </summary>
        private void InitHero()
            {
            this.hero = XQContext.Slot.Hero;
            heroController.SetHero(this.hero);
            }

        private void InitAlly()
            {
            this.ally = XQContext.Ally;
            }

        /// <summary>
        /// Rebuilds the ally after a change of ally. The old controller is destroyed before the new
        /// one is made, so at most one ally controller is kept in allyController.
        /// </summary>
        private void ReInitAlly() 
            {
            this.ally = XQContext.Ally;

            // change ally info panel visibility
            allyInfoPanel.gameObject.SetActive(XQContext.IsAllyPlaying);

            // release ally status is the ally is dead (is stored in global context)
            XQContext.ResetAllyStatus(false);

            // destroy old (if any) ally controller
            if (allyController != null)
                {
                // Unity's Destroy takes effect at the end of the frame; clearing the field right
                // away makes later code in this method see no old ally.
                Destroy(allyController.gameObject);
                allyController = null;
                }

            // When XQContext has no ally, the method stops after removing the old one and no ally
            // icon is created.
            if (this.ally != null)
                {
                // create placeholder ally
                Controllers.Player.CharPlaceholder prefab =
                    Resources.Load<Controllers.Player.CharPlaceholder>("GameScene/Placeholders/Ally");
                // The placeholder prefab is loaded from Resources and placed under the scene
                // object. CreateAlly receives it and must leave allyController set, because the
                // icon call below reads allyController.gameObject.
                Controllers.Player.CharPlaceholder allyPlaceholder =
                    Instantiate(prefab, base.gameObject.transform) as Controllers.Player.CharPlaceholder;

                // create ally
                CreateAlly(allyPlaceholder);

                // create ally minimap icon and indictator
                Engine.LevelHelper.CreateMinimapIcon(allyController.gameObject, "ally", true, true, null, null, null);
                }
            }

        /// <summary>
        /// Asks each active EnemyRegionSpawner to generate its enemies. The first exception stops
        /// the loop, so later spawners generate nothing, and the error is only logged at debug
        /// level.
        /// </summary>
        private void InitEnemies()
            {
            try
                {
                EnemyRegionSpawner[] enemySpawners = base.GetComponentsInChildren<EnemyRegionSpawner>(false);
                foreach (EnemyRegionSpawner spawner in enemySpawners)
                    {
                    spawner.GenerateEnemies();
                    }
                }
            catch (System.Exception e)
                {
                Utilities.LogHelper.LogDebug("Error pre-loading enemies: " + e);
                }
            }

        /// <summary>
        /// Shorthand that turns input, camera and extras on or off together. For example,
        /// EnableUserIteraction(false) hides the camera, minimap and all info panels and pauses
        /// enemies.
        /// </summary>
        public void EnableUserIteraction(bool iteractionEnabled = true)
            {
            EnableUserIteraction(iteractionEnabled, iteractionEnabled, iteractionEnabled);
            }

        /// <summary>
        /// Input, camera and extra panels can be set separately. Enemies are paused whenever input
        /// is off, and the current target is cleared on every call, whatever the flags.
        /// </summary>
        public void EnableUserIteraction(bool isInputEnabled, bool isCameraEnabled, bool isExtrasEnabled = false) 
            {
            this.IsInputEnabled = isInputEnabled;

            this.camera.gameObject.SetActive(isCameraEnabled);
            // The camera's own input follows the input flag, so a camera left visible during a
            // cutscene cannot be controlled by the player.
            this.camera.IsInputDisabled = !isInputEnabled;

            this.actionsPanel.SetControlsEnabled(isInputEnabled);
            this.heroController.enabled = isInputEnabled;

            // The minimap follows the input flag, not the camera flag. The optional boards and
            // reward panels are only touched when they exist.
            if (minimap != null)
                {
                minimap.gameObject.SetActive(isInputEnabled);
                }

            if (gameMercenaryBoard != null)
                {
                gameMercenaryBoard.SetTextVisible(isInputEnabled);
                }

            if (videoRewardPanel != null)
                {
                SetActive(videoRewardPanel, isInputEnabled);
                }

            if (facebookRewardPanel != null)
                {
                SetActive(facebookRewardPanel, isInputEnabled);
                }

            if (isCameraEnabled)
                {
                // The camera is updated right away after being switched on, rather than waiting
                // for its own update.
                camera.ManualUpdate();
                }

            if (isInputEnabled)
                {
                heroController.SetIdleCutscene(false);
                }

            // Enemies are paused while the player cannot act and resumed when input returns.
            this.SetEnemiesPaused(!isInputEnabled);
            // Passing null clears the current target, so no target stays selected across the
            // switch.
            this.UpdateCurrentTarget((GameObject)null);
            
            this.heroInfoPanel.gameObject.SetActive(isExtrasEnabled);
            // The ally panel needs both the extras flag and an ally that is playing; the hero
            // panel needs only the extras flag.
            this.allyInfoPanel.gameObject.SetActive(isExtrasEnabled && XQContext.IsAllyPlaying);
            if (allyQuestInfoPanel != null)
                {
                allyQuestInfoPanel.gameObject.SetActive(isExtrasEnabled);
                }

            // When input is taken away, the hero is stopped, its sounds are stopped and the
            // level-up panel is closed. Turning input back on does not reopen the panel.
            if (!isInputEnabled)
                {
                this.heroController.StopMoving();
                this.heroController.sounds.Stop();

                this.levelUpPanel.Close();
                }

            if (!isExtrasEnabled)
                {
                this.activeTaskPanel.gameObject.SetActive(false);
                }
            else 
                {
                // With extras on, the task panel is shown only while XQContext has an active task.
                this.activeTaskPanel.gameObject.SetActive(XQContext.ActiveTask != null);
                }
        }

        /// <summary>
        /// Melee attacks go through HandleAttack with no projectile and no explosion. splashDamage
        /// defaults to 0 and is passed on unchanged.
        /// </summary>
        public Engine.Handlers.CombatHandlerResult HandleMeleeAttack(CharBaseController attacker, CharBaseController target,
            int splashDamage = 0)
            {
            return HandleAttack(attacker, target, false, null, false, splashDamage);
            }
        
        /// <summary>
        /// Returns null when the hit object is not a character or the game is not in the Normal
        /// status, so callers must handle a null result.
        /// </summary>
        public Engine.Handlers.CombatHandlerResult HandleRangedAttack(CharBaseController attacker, GameObject targetObj,
            XQuestARPG1.Controllers.Weapon.ProjectileController projectile, bool hasExplosion)
            {
            // The character controller is looked up only on the hit object itself, while the
            // breakable search below also checks its parents.
            CharBaseController targetController = targetObj.GetComponent<CharBaseController>();
            if (targetController != null)
                {
                return HandleAttack(attacker, targetController, true, projectile, hasExplosion, 0);
                }
            else
                {
                // A hit on a breakable object is passed to HandleBreakableAttacked. Any other
                // object is ignored.
                XQuestARPG1.Controllers.Enemies.BreakableObject breakable = targetObj.GetComponentInParent<XQuestARPG1.Controllers.Enemies.BreakableObject>();
                if (breakable != null)
                    {
                    HandleBreakableAttacked(attacker, breakable);
                    }

                return null;
                }
            }

        /// <summary>
        /// Shared by melee and ranged attacks. Outside the Normal status no damage is applied and
        /// null is returned.
        /// </summary>
        private Engine.Handlers.CombatHandlerResult HandleAttack(CharBaseController attacker, CharBaseController target,
            bool isRanged, XQuestARPG1.Controllers.Weapon.ProjectileController projectile, bool hasExplosion, int splashDamage = 0)
            {
            if (GameStatus == GameStatuses.Normal)
                {
                Engine.Handlers.CombatHandlerResult result =
                    Engine.Handlers.CombatHandler.CharacterAttacked(this, attacker, target, isRanged, projectile, hasExplosion, splashDamage);

                // The current target changes only when damage was actually dealt, so a missed or
                // fully blocked attack leaves the selection as it was.
                if (result.IsDamaged)
                    {
                    UpdateCurrentTarget(target, attacker);
                    }

                // An enemy target is woken up by any attack made in the Normal status, even one
                // that did no damage.
                if (target is EnemyController)
                    {
                    ((EnemyController)target).WakeUp(attacker);
                    }
                return result;
                }

            return null;
            }

        /// <summary>
        /// If the target has a ReturnMeleeDamage spell effect, part of the damage it took is dealt
        /// back to the attacker as fixed damage. Only the first such effect counts when there are
        /// several.
        /// </summary>
        public void ReturnMeleeDamage(CharBaseController targetController, CharBaseController attackerController, int damage)
            {
            try
                {
                // A target with no spell effects returns nothing. Exceptions are logged at debug
                // level and not rethrown.
                if (targetController.Char.SpellEffects != null && targetController.Char.SpellEffects.Count > 0)
                    {
                    Domain.Cards.GameCardSpellEffect spellEffectReturnMeleeDamage =
                        targetController.Char.SpellEffects
                        .Where(x => x.EffectType == Domain.Cards.GameCardSpell.EffectTypes.ReturnMeleeDamage)
                        .FirstOrDefault();
                    if (spellEffectReturnMeleeDamage != null)
                        {
                        // The returned amount is damage times the effect value, converted with
                        // Convert.ToInt32, which rounds to the nearest whole number. For example,
                        // 40 damage with a value of 0.25 returns 10; a product that rounds to 0
                        // deals nothing.
                        int addDamage = System.Convert.ToInt32(damage * spellEffectReturnMeleeDamage.Value);
                        if (addDamage > 0)
                            {
                            Engine.Handlers.CombatHandler.CharacterAttackedByFixedDamage(targetController, attackerController, addDamage);
                            }
                        }
                    }
                }
            catch (System.Exception e)
                {
                Utilities.LogHelper.LogDebug("Error in ReturnMeleeDamage: " + e);
                }
            }

        /// <summary>
        /// Applies only the OnHitTarget effects of the spell. It passes castAnimationLength 0, so
        /// each effect's delay, 0 times its delay factor, is always 0. It differs from
        /// ApplyHitSpellEffects only in the isRangerEffects flag given to GetSpellTargets.
        /// </summary>
        public void ApplyHitRangerEffects(CharBaseController caster, GameObject target, Domain.Cards.GameCardSpell spell, Transform hitPosition)
            {
            // for rangers only
            List<Domain.Cards.GameCardSpellEffect> effects = spell.Effects.Where(x => x.EffectTrigger == Domain.Cards.GameCardSpell.EffectTriggers.OnHitTarget)
                .ToList();
            ApplySpellEffects(caster, target, spell, effects, 0, hitPosition, true, true, false, false);
            }

        /// <summary>
        /// Same path as ApplyHitRangerEffects with isRangerEffects false. The hit position is also
        /// where target effects play when no target is found.
        /// </summary>
        public void ApplyHitSpellEffects(CharBaseController caster, GameObject target, Domain.Cards.GameCardSpell spell, Transform hitPosition) 
            {
            // for spells and upgrades
            List<Domain.Cards.GameCardSpellEffect> effects = spell.Effects.Where(x => x.EffectTrigger == Domain.Cards.GameCardSpell.EffectTriggers.OnHitTarget)
                .ToList();
            ApplySpellEffects(caster, target, spell, effects, 0, hitPosition, true, false, false, false);
            }

        /// <summary>
        /// Applies OnRemoved effects with no target object, so targets come only from the caster,
        /// effect and hitPosition given to GetSpellTargets. The delay is 0 because
        /// castAnimationLength is 0.
        /// </summary>
        public void ApplyOnRemoveSpellEffects(CharBaseController caster, Domain.Cards.GameCardSpell spell, Transform hitPosition)
            {
            List<Domain.Cards.GameCardSpellEffect> effects = spell.Effects.Where(x => x.EffectTrigger == Domain.Cards.GameCardSpell.EffectTriggers.OnRemoved)
                .ToList();
            ApplySpellEffects(caster, null, spell, effects, 0, hitPosition, false, false, true, false);
            }

        /// <summary>
        /// Triggers at most one spell: the first one in the attacker's list whose main effect fires
        /// on an enemy kill.
        /// </summary>
        public void ApplyOnEnemyKilledSpellEffects(CharBaseController attacker)
            {
            if (attacker.Char != null && attacker.Char.Spells != null)
                {
                // A character with no Char or no spell list triggers nothing.
                List<Domain.Cards.GameCardSpell> filteredSpells = attacker.Char.Spells.Where(x => x.MainEffect.EffectTrigger == Domain.Cards.GameCardSpell.EffectTriggers.OnEnemyKilled)
                    .ToList();
                if (filteredSpells.Count > 0)
                    {
                    // The effects are applied to the instance returned by CloneForCasting, not to
                    // the spell kept in the character's list. All of that instance's effects are
                    // passed, not only OnEnemyKilled ones, each with a delay of 0.
                    Domain.Cards.GameCardSpell spell = filteredSpells[0].CloneForCasting();
                    ApplySpellEffects(attacker, null, spell, spell.Effects, 0, null, false, false, false, true);
                    }
                }
            }

        /// <summary>
        /// The effects start after delay seconds, through a pausable coroutine.
        /// </summary>
        public void ApplyCastSpellEffects(CharBaseController caster, GameObject target, Domain.Cards.GameCardSpell spell, 
            float castAnimationLength, float delay)
            {
            // only OnCast effects
            StartPausableCoroutine(ApplyCastSpellEffectsDelayed(caster, target, spell, castAnimationLength, delay));
            }

        /// <summary>
        /// Checks the caster after the wait, so a caster that died or was stunned during the
        /// wind-up casts nothing. The wait is passed on as castDelay, which ApplySpellEffects
        /// subtracts from the delay of each target effect.
        /// </summary>
        private IEnumerator ApplyCastSpellEffectsDelayed(CharBaseController caster, GameObject target, Domain.Cards.GameCardSpell spell,
            float castAnimationLength, float delay)
            {
            yield return new WaitForSeconds(delay);

            if (caster.IsPlaying && !caster.IsStunned)
                {
                List<Domain.Cards.GameCardSpellEffect> effects = spell.Effects.Where(x => x.EffectTrigger == Domain.Cards.GameCardSpell.EffectTriggers.OnCast)
                    .ToList();
                ApplySpellEffects(caster, target, spell, effects, castAnimationLength, null, false, false, false, false, delay);
                }
            }

        /// <summary>
        /// For each effect, finds the targets and starts a coroutine that applies the effect after
        /// a delay. Nothing happens outside the Normal status. The flags choose both the target
        /// rules and the delay formula.
        /// </summary>
        public void ApplySpellEffects(CharBaseController caster, GameObject target, Domain.Cards.GameCardSpell spell, List<Domain.Cards.GameCardSpellEffect> effects,
            float castAnimationLength, Transform hitPosition, bool isEffectsOnHit, bool isRangerEffects, bool isEffectsOnRemove,
            bool isEffectsOnEnemyKilled, float castDelay = 0f)
            {
            if (GameStatus == GameStatuses.Normal)
                {
                foreach (Domain.Cards.GameCardSpellEffect effect in effects)
                    {
                    // The target's controller is looked up again for every effect; a non-character
                    // target gives null and leaves the choice to GetSpellTargets.
                    CharBaseController targetController = null;
                    if (target != null)
                        {
                        targetController = target.GetComponent<CharBaseController>();
                        }

                    List<CharBaseController> targets = GetSpellTargets(caster, effect, targetController, hitPosition, isEffectsOnHit, isRangerEffects);
                    if (targets.Count > 0)
                        {
                        // delay in seconds
                        // if hit then use the delay of the shot animation because the effect is applied after the shot was completed
                        // if on cast then apply the hit effect after the cast delay has passed
                        float delay = 0f;
                        // Delay choice: kill effects fire at once; hit and remove effects wait
                        // castAnimationLength times the effect's factor; cast effects wait the
                        // same time minus the time already spent in castDelay.
                        if (isEffectsOnEnemyKilled)
                            {
                            delay = 0f;
                            }
                        else if (isEffectsOnHit || isEffectsOnRemove)
                            {
                            delay = castAnimationLength * effect.TargetEffectsDelayFactor;
                            }
                        else
                            {
                            // For example, a 1.0 s animation with factor 0.6 and a castDelay of
                            // 0.4 gives 0.2 s. With factor 0.3 the result is -0.1, which is
                            // clamped to 0 and logs a warning because the factor is above zero.
                            delay = (float)System.Math.Round(castAnimationLength * effect.TargetEffectsDelayFactor - castDelay, 2);
                            if (delay < 0)
                                {
                                delay = 0;

                                if (effect.TargetEffectsDelayFactor > 0f)
                                    {
                                    Debug.Log("WARNING! Hit effect animation delay is bigger than the cast delay on spell: " + spell.SpellType);
                                    }
                                }
                            }

                        // Each effect gets its own coroutine, so effects of one spell with
                        // different delay factors land at different times.
                        StartCoroutine(ApplySpellEffectOnTargets(caster, spell, effect, targets, delay, castAnimationLength));
                        }
                    else if (isEffectsOnHit && effect.Area == Domain.Cards.GameCardSpell.SpellAreas.Single)
                        {
                        // play additional target effects even if there is no target
                        XQuestARPG1.Controllers.Enemies.BreakableObject breakable = null;
                        if (target != null)
                            {
                            breakable = target.GetComponentInParent<XQuestARPG1.Controllers.Enemies.BreakableObject>();
                            }

                        // When a single-target hit finds no character, a breakable object under
                        // the hit point still takes the hit, unless it is an openable item.
                        if (breakable != null && !breakable.IsOpenableItem)
                            {
                            HandleBreakableAttacked(caster, breakable);
                            }

                        if (effect.TargetEffects != null && effect.TargetEffects.Count > 0)
                            {
                            // Target effects still play at the hit position, so a missed
                            // single-target hit shows its impact visuals. For other areas, an
                            // effect with no targets does nothing.
                            Engine.GameUtils.CreateSpellEffects(effect.TargetEffects, hitPosition);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Runs after delay seconds and applies one effect to each target in the list. A target
        /// whose CharId is already in the effect's hit list is skipped.
        /// </summary>
        private IEnumerator ApplySpellEffectOnTargets(CharBaseController caster, Domain.Cards.GameCardSpell spell, Domain.Cards.GameCardSpellEffect effect,
            List<CharBaseController> targets, float delay, float castAnimationLength)
            {
            yield return new WaitForSeconds(delay);

            // A null caster passes this check; otherwise the caster must still be playing and not
            // stunned when the delay ends.
            if (caster == null || (caster.IsPlaying && !caster.IsStunned))
                {
                // The game status is checked again because it can change during the wait.
                if (GameStatus == GameStatuses.Normal)
                    {
                    effect.Init();

                    // Only the codes "L" and "S" shake the camera; any other value gives no shake.
                    // The shake happens once per effect, not once per target.
                    if (targets.Count > 0 && !string.IsNullOrEmpty(effect.TargetCameraShake))
                        {
                        if (effect.TargetCameraShake == "L")
                            {
                            camera.ShakeSpellLarge();
                            }
                        else if (effect.TargetCameraShake == "S")
                            {
                            camera.ShakeSpellSmall();
                            }
                        }

                    foreach (CharBaseController target in targets)
                        {
                        // add the target to the hit list to exclude repeated casting
                        // if multple seconds spells. for example: Chain Lightning (several targets)
                        if (!effect.ContainsHitTargetId(target.Char.CharId))
                            {
                            // The CharId is recorded before the effect is applied, which keeps
                            // bounces from going back to a target already hit.
                            effect.AddHitTarget(target.Char.CharId);

                            // OverTime effects are handed to a summon or to a
                            // SpellEffectController on the target, which takes over from here.
                            // Immediate effects are applied below. Effects of any other length
                            // only get the hit recording and the wake-up.
                            if (effect.Length == Domain.Cards.GameCardSpell.SpellLengths.OverTime)
                                {
                                if (effect.EffectType == Domain.Cards.GameCardSpell.EffectTypes.SummonAllyTimed)
                                    {
                                    // summon multiple placeholders of a temporarily summoned ally
                                    SummonAlly(target, spell, effect);
                                    }
                                else
                                    {
                                    // Every target, not only the first, gets its own
                                    // SpellEffectController initialized with this effect and
                                    // spell.
                                    XQuestARPG1.Controllers.Spells.SpellEffectController spellEffectController = XQuestARPG1.Controllers.Spells.SpellEffectController
                                        .Generate(target.gameObject);
                                    spellEffectController.Initialize(target, effect, spell);
                                    }
                                }
                            else if (effect.Length == Domain.Cards.GameCardSpell.SpellLengths.Immediate)
                                {
                                // play target effects in the center of the target
                                if (effect.TargetEffects != null && effect.TargetEffects.Count > 0)
                                    {
                                    target.CreateSpellEffects(effect.TargetEffects);
                                    }

                                // Immediate effects are dispatched on EffectType. Only
                                // DirectDamage goes through CombatHandler and can change the
                                // current target. Charge is started only when the caster is an
                                // enemy, with the animation time left after the delay, for example
                                // 1.0 − 0.2 = 0.8 s.
                                if (effect.EffectType == Domain.Cards.GameCardSpell.EffectTypes.DirectDamage)
                                    {
                                    // immediate damage effect from spells and from spells on ranged weapons
                                    Engine.Handlers.CombatHandlerResult result =
                                        Engine.Handlers.CombatHandler.CharacterAttackedBySpell(caster, target, spell, effect);
                                    if (result.IsDamaged)
                                        {
                                        UpdateCurrentTarget(target, caster);
                                        }
                                    }
                                else if (effect.EffectType == Domain.Cards.GameCardSpell.EffectTypes.RestoreHP)
                                    {
                                    // immediate healing effect from spells
                                    target.Char.IncreaseCurrentHealthPoints((int)effect.Value);
                                    // The heal amount is the effect value cast to int, which drops
                                    // any fraction.
                                    target.CreateHealEffect((int)effect.Value, false);
                                    }
                                else if (effect.EffectType == Domain.Cards.GameCardSpell.EffectTypes.Summon)
                                    {
                                    SummonCreatures(target, spell, effect);
                                    }
                                else if (caster is EnemyController && effect.EffectType == Domain.Cards.GameCardSpell.EffectTypes.Charge)
                                    {
                                    ((EnemyController)caster).BeginCharge(spell, 
                                        effect, 
                                        (castAnimationLength - delay));
                                    }

                                // Bounce continues while the effect has hit fewer targets than
                                // TargetsCount. With TargetsCount 3, the first and second hits
                                // each launch a new projectile, and the third hit stops the chain.
                                if (effect.SpecialEffect == XQConsts.SpellSpecialEffects.Bounce)
                                    {
                                    if (effect.HitTargetsCount() < effect.TargetsCount)
                                        {
                                        Domain.Cards.GameCardSpellHelper.ApplyBounceEffect(effect);

                                        // bounce effect for SINGLE_TARGET spells with TargetsCount > 1
                                        CharBaseController bounceTarget = GetBounceTarget(caster, target, effect);
                                        // No projectile is made when GetBounceTarget finds no one
                                        // or the caster is null, so the chain ends early.
                                        if (bounceTarget != null && caster != null)
                                            {
                                            // The new projectile starts at the target that was
                                            // just hit and flies toward the centre of the bounce
                                            // target.
                                            Vector3 projectileSpawnPosition = target.GetProjectileSpawnPosition(spell.ProjectileStats, bounceTarget.transform.position);

                                            caster.CreateSpellProjectile(spell, projectileSpawnPosition, bounceTarget.gameObject,
                                                XQuestARPG1.Controllers.AIUtils.GetObjectCenterPosition(bounceTarget.gameObject), 0.2f, 0, true);
                                            }
                                        }
                                    }
                                }

                            // Applies to effects of any length, not only Immediate ones, but only
                            // to targets hit for the first time by this effect.
                            if (spell.WakeUpTargets && target is EnemyController)
                                {
                                ((EnemyController)target).WakeUp(caster);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Returns true if any active, playing enemy under the scene has this evoker id. Dead or
        /// inactive summons are not counted.
        /// </summary>
        public bool HasSummons(string evokerCharId)
            {
            // GetComponentsInChildren without an argument finds only active enemies, here and in
            // RemoveSummons.
            EnemyController[] enemyControllers = base.GetComponentsInChildren<EnemyController>();
            foreach (EnemyController enemyController in enemyControllers)
                {
                if (enemyController.IsPlaying)
                    {
                    if (enemyController.Char.EvokerCharId == evokerCharId)
                        {
                        return true;
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Kills the playing summons of an evoker. With forceDestroy set, it destroys its active
        /// summons whether or not they are still playing, and never calls Kill.
        /// </summary>
        public void RemoveSummons(string evokerCharId, bool forceDestroy = false)
            {
            EnemyController[] enemyControllers = base.GetComponentsInChildren<EnemyController>();
            foreach (EnemyController enemyController in enemyControllers)
                {
                if (forceDestroy || enemyController.IsPlaying)
                    {
                    if (enemyController.Char.EvokerCharId == evokerCharId)
                        {
                        // Destroy removes the object without Kill, while the normal path calls
                        // Kill on the enemy.
                        if (forceDestroy)
                            {
                            Destroy(enemyController.gameObject);
                            }
                        else
                            {
                            enemyController.Kill();
                            }
                        }
                    }
                }
            }
        }
    }
