/*
 * Handles the scene's runtime objects: summoned creatures and allies, spell target selection,
 * character deaths, loot drops and pickups, breakables, rescuable NPCs, and the dialogue that a
 * finished task can trigger. Spell effects call the summon and target helpers. A death goes from
 * NotifyCharacterDeath to the per-kind handlers. An enemy kill or a broken object feeds
 * CreatePickableItem, which places PickableObject instances that later return through
 * PickablePicked. Quest progress is shared through XQContext's active task and the scene's
 * activeTaskController. A rescue that completes a task passes control to StartCharsDialogue, and
 * the rescued NPC is held in dialogueNpcRescuable until the dialogue callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using static Zenvodor.XQuestARPG1.Engine.DialoguesEngine;
using Zenvodor.XQuestARPG1.Engine.Handlers;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public abstract partial class GameScene : BaseUIScene
    {
        #region DYNAMIC OBJECTS

        #region SUMMONS

        /// <summary>
        /// Spawns effect.SummonCreaturesCount hostile creatures around the target and ties them to
        /// it through EvokerCharId. Any exception is logged and swallowed, so a failure partway
        /// through leaves the summons created before it in place.
        /// </summary>
        void SummonCreatures(CharBaseController target, GameCardSpell spell, GameCardSpellEffect effect)
        {
            try
            {
                // Clears the summons already tied to this caster's CharId before new ones are
                // made.
                RemoveSummons(target.Char.CharId);

                // A new SUMMONS container is made for each cast, and its EnemySummonsContainer
                // lists the enemies spawned in this call.
                GameObject summonsGo = new GameObject("SUMMONS");
                EnemySummonsContainer enemySummonsContainer = summonsGo.AddComponent<EnemySummonsContainer>();
                summonsGo.transform.parent = gameObject.transform;

                for (int i = 0; i < effect.SummonCreaturesCount; i++)
                {
                    // Each summon gets its own copy of the enemy placeholder prefab, parented
                    // under the container and named Summon0, Summon1 and so on.
                    GameObject placeholderPrefab = Resources.Load<GameObject>("GameScene/Placeholders/Enemy");
                    GameObject newPlaceholder = Instantiate(placeholderPrefab, summonsGo.transform);
                    newPlaceholder.name = "Summon" + i;

                    const float maxRange = 5f;

                    Vector3 pos;
                    // Picks a point on a circle of radius 5 around the caster. If the helper
                    // reports failure, the summon is placed at a fixed offset of (2, 0, 2) from
                    // the caster.
                    if (!XQHelper.RandomPointOnCircleBounds(target.transform.position, maxRange,
                        out pos))
                    {
                        pos = target.transform.position + new Vector3(2f, 0, 2f);
                    }
                    newPlaceholder.transform.position = pos;

                    // Strips the EnemySpawner and its Placeholder and LookAt children, so the
                    // placeholder becomes a plain host object for the spawned enemy.
                    EnemySpawner sp = newPlaceholder.GetComponent<EnemySpawner>();
                    if (sp != null)
                    {
                        if (sp.Placeholder != null)
                            Destroy(sp.Placeholder.gameObject);

                        if (sp.LookAt != null)
                            Destroy(sp.LookAt.gameObject);

                        // Unity's Destroy takes effect at the end of the frame, so sp.gameObject
                        // can still be read in the SpawnEnemy call below.
                        Destroy(sp);
                    }

                    // Summoned creatures always use a random variant and normal grade. The null
                    // spawn properties make SpawnEnemy use a default EnemySpawnProperties.
                    EnemyController enemyController = SpawnEnemy(
                        effect.SummonEnemyType,
                        XQConsts.EnemiesVariants.random,
                        XQConsts.EnemiesGrades.normal,
                        null,
                        sp.gameObject);

                    enemyController.Enemy.EvokerCharId = target.Char.CharId;
                    enemySummonsContainer.Enemies.Add(enemyController);
                    // The enemy is activated here, and CreateSummonEffect then runs the spawn
                    // visuals and switches its AI on after a delay.
                    enemyController.gameObject.SetActive(true);

                    StartPausableCoroutine(CreateSummonEffect(enemyController, target));
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error summoning creatures: " + ex);
            }
        }

        /// <summary>
        /// Spawns one timed ally next to the target when the effect type is SummonAllyTimed. For
        /// any other effect type, only the caster's existing summons are removed.
        /// </summary>
        void SummonAlly(CharBaseController target, GameCardSpell spell, GameCardSpellEffect effect)
        {
            try
            {
                RemoveSummons(target.Char.CharId);

                //evoked
                if (effect.EffectType == GameCardSpell.EffectTypes.SummonAllyTimed)
                {
                    // All evoked allies share one EVOKED_ALLIES container under the scene, which
                    // is created the first time it is needed.
                    GameObject evokedAlliesGo = gameObject.FindByName("EVOKED_ALLIES");
                    if (evokedAlliesGo == null)
                    {
                        evokedAlliesGo = new GameObject("EVOKED_ALLIES");
                        evokedAlliesGo.transform.parent = gameObject.transform;
                    }

                    GameObject placeholderPrefab = Resources.Load<GameObject>("GameScene/Placeholders/EvokedAlly");
                    GameObject newPlaceholder = Instantiate(placeholderPrefab, evokedAlliesGo.transform);
                    newPlaceholder.name = "Summon_" + effect.SummonAllyType;

                    // Allies appear closer to the caster than summoned creatures: the circle
                    // radius is 3 here, against 5 in SummonCreatures.
                    const float maxRange = 3f;

                    Vector3 pos;
                    if (!XQHelper.RandomPointOnCircleBounds(target.transform.position, maxRange,
                        out pos))
                    {
                        pos = target.transform.position + new Vector3(2f, 0, 2f);
                    }
                    newPlaceholder.transform.position = pos;

                    // The ally's character level equals the casting spell's level, so a level 4
                    // spell produces a level 4 ally.
                    int ally_level = spell.SpellLevel;

                    AllyController controller = SpawnAlly(effect.SummonAllyType, ally_level, newPlaceholder);
                    controller.Enemy.EvokerCharId = target.Char.CharId;
                    // Limits the ally's lifetime to the effect's LengthTime.
                    controller.SetMaxDuration(effect.LengthTime);

                    StartPausableCoroutine(CreateSummonEffect(controller, target));
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error summoning creatures: " + ex);
            }
        }

        /// <summary>
        /// Coroutine that plays the spawn smoke and, for non-allies, the rise-from-ground
        /// animation, then waits 0.6 seconds before turning the summon's behaviour on.
        /// </summary>
        IEnumerator CreateSummonEffect(EnemyController enemy, CharBaseController evoker)
        {
            // show particle
            try
            {
                // The smoke prefab is optional: if it fails to load, the particle step is skipped
                // and activation still happens.
                GameObject particlePrefab = Resources.Load("Particles/Effects/SpawnSmokeLarge") as GameObject;
                if (particlePrefab != null)
                {
                    GameObject summonedParticlesGo = Instantiate(particlePrefab, transform);
                    // The smoke is raised 0.2 units above the summon's feet.
                    summonedParticlesGo.transform.position = enemy.transform.position + new Vector3(0f, 0.2f, 0f);

                    // When sound is turned off in settings, every AudioSource in the particle
                    // instance is removed, so the effect plays silently.
                    if (!XQContext.Settings.IsSoundOn)
                    {
                        AudioSource[] audios = summonedParticlesGo.GetComponentsInChildren<AudioSource>();
                        foreach (AudioSource audio in audios)
                        {
                            Destroy(audio);
                        }
                    }
                }

                // Only hostile summons rise out of the ground; allies appear in place.
                if (!enemy.IsAllyAny)
                {
                    enemy.SpawnFromTheGround(0.5f);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error creating summon effect: " + ex);
            }

            // The wait sits outside the try block because C# does not allow yield return inside a
            // try that has a catch clause.
            yield return new WaitForSeconds(0.6f);

            // Allies are activated with their evoker, likely so they know whom to accompany. Other
            // enemies start in the Idle AI status.
            if (enemy is AllyController)
            {
                AllyController ac = (AllyController) enemy;
                ac.Activate(evoker);
            }
            else
            {
                enemy.Activate(EnemyController.AIStatuses.Idle);
            }
        }

        #endregion

        #region BOUNCE

        /// <summary>
        /// Picks the next character for a bouncing spell: it returns the first character in range
        /// of the current target whose CharId is not yet recorded as hit by this effect, or null if
        /// none is left.
        /// </summary>
        CharBaseController GetBounceTarget(
            CharBaseController caster,
            CharBaseController target,
            GameCardSpellEffect effect)
        {
            // SpecialEffectValue holds the bounce radius for this effect type. A value of zero or
            // less falls back to 6 units and logs a warning.
            float maxDistance = effect.SpecialEffectValue;

            if (maxDistance <= 0)
            {
                maxDistance = 6f;
                LogHelper.LogDebug("WARNING! FORGOT TO SET BOUNCE DISTANCE IN THE SPELL!");
            }
            // Searches around the current target, not the caster, using the caster's enemy mask,
            // so a bounce only ever reaches the caster's enemies.
            List<CharBaseController> nextChars = AIUtils.GetCharactersInRange(
                target.transform,
                Vector3.zero,
                maxDistance,
                caster.SpellEnemyTargetMask,
                true);

            if (nextChars.Count > 0)
            {
                foreach (CharBaseController nextChar in nextChars)
                {
                    if (!effect.ContainsHitTargetId(nextChar.Char.CharId))
                    {
                        return nextChar;
                    }
                }
            }

            return null;
        }

        #endregion

        #region AOE

        /// <summary>
        /// Builds the list of characters a spell effect applies to. AoE, Line and Melee areas use a
        /// sight query. Single uses the primary target or the caster. Any other area returns an
        /// empty list.
        /// </summary>
        List<CharBaseController> GetSpellTargets(
            CharBaseController caster,
            GameCardSpellEffect effect,
            CharBaseController primaryTarget,
            Transform hitPosition,
            bool isHitEffects,
            bool isRangerEffects
        )
        {
            var targets = new List<CharBaseController>();

            if (effect.Area == GameCardSpell.SpellAreas.AoE || 
                effect.Area == GameCardSpell.SpellAreas.Line ||
                effect.Area == GameCardSpell.SpellAreas.Melee)
            {
                // Enemy-targeted effects use the caster's enemy masks. Any other target uses the
                // ally masks and also adds the caster itself.
                LayerMask targetMask;
                LayerMask ignoreMask;
                bool addCaster = false;

                if (effect.Target == GameCardSpell.SpellTargets.Enemy)
                {
                    targetMask = caster.SpellEnemyTargetMask;
                    ignoreMask = caster.SpellEnemyIgnoreTargetMask;
                }
                else
                {
                    targetMask = caster.SpellAllyTargetMask;
                    ignoreMask = caster.SpellAllyIgnoreTargetMask;
                    addCaster = true;
                }

                float angle = 0;
                float distance = 0;
                bool isObstaclesCheck = true;
                bool checkEnemyHitBox = true;
                // A hit effect normally leaves out the primary target, which the main hit has
                // already struck. Ranger effects and effects flagged DontSkipTarget include it
                // again.
                bool hitEffectSkipPrimaryTarget =
                    isHitEffects; // default effect skip primary target whose already being hit

                if (isRangerEffects)
                {
                    hitEffectSkipPrimaryTarget = false;
                }
                
                if (effect.DontSkipTarget)
                {
                    hitEffectSkipPrimaryTarget = false;
                }
                
                // Cast-time effects are measured from the caster. Hit effects are measured from
                // the impact transform passed in as hitPosition.
                Transform source = !isHitEffects ? caster.transform : hitPosition;

                if (effect.Area == GameCardSpell.SpellAreas.Melee)
                {
                    // For Melee, effect.Distance is used as the cone angle, while the reach comes
                    // from the caster's melee attack distance.
                    angle = effect.Distance;
                    distance = caster.GetMeleeAttackDistance(); // fixed melee length
                }
                else if (effect.Area == GameCardSpell.SpellAreas.Line)
                {
                    // Line is a narrow 12 degree cone of effect.Distance length, checked without
                    // enemy hit boxes.
                    angle = 12f;
                    distance = effect.Distance;
                    checkEnemyHitBox = false;
                }
                else
                {
                    // AoE is a full 360 degree circle of radius effect.Distance around the source.
                    angle = 360f;
                    distance = effect.Distance;
                }

                List<GameObject> sightObjs = AIUtils.GetObjectsInSight(
                    source,
                    XQConsts.CharParams.SightOffset,
                    angle,
                    distance,
                    targetMask,
                    XQConsts.CharParams.TargetOffset,
                    ignoreMask,
                    isObstaclesCheck,
                    checkEnemyHitBox
                );

                if (sightObjs.Count > 0)
                {
                    foreach (GameObject sightObj in sightObjs)
                    {
                        // Objects without a CharBaseController are ignored.
                        CharBaseController cc = sightObj.GetComponent<CharBaseController>();
                        if (cc != null)
                        {
                            // Worked case: a hit effect from a non-ranger without DontSkipTarget
                            // keeps hitEffectSkipPrimaryTarget true, so the primary target is
                            // filtered out here.
                            if (hitEffectSkipPrimaryTarget)
                            {
                                if (cc != primaryTarget)
                                {
                                    targets.Add(cc);
                                }
                            }
                            else
                            {
                                targets.Add(cc);
                            }
                        }
                    }
                }

                if (addCaster)
                {
                    // The Contains check keeps the caster from being added twice when the sight
                    // query has already returned it.
                    if (!targets.Contains(caster))
                    {
                        targets.Add(caster);
                    }
                }
            }
            else if (effect.Area == GameCardSpell.SpellAreas.Single)
            {
                // Single enemy effects need a primary target and return an empty list without one.
                // Single non-enemy effects always target only the caster.
                if (effect.Target == GameCardSpell.SpellTargets.Enemy)
                {
                    if (primaryTarget != null)
                        targets.Add(primaryTarget);
                }
                else
                {
                    targets.Add(caster);
                }
            }

            return targets;
        }

        #endregion

        #region DEATH

        /// <summary>
        /// Entry point for any character death. It does nothing unless the game is in the Normal
        /// status, and in that status it also plays the dying character's death sound whatever its
        /// kind.
        /// </summary>
        public void NotifyCharacterDeath(CharBaseController controller,
            CharBaseController attacker,
            bool isSpell)
        {
            if (GameStatus == GameStatuses.Normal)
            {
                if (controller.IsCharHero)
                {
                    HeroKilled();
                }
                else if (controller.IsCharEnemy)
                {
                    EnemyKilled((EnemyController)controller, attacker, isSpell);
                }
                else if (controller.IsCharAlly)
                {
                    AllyKilled((AllyController)controller);
                }

                controller.sounds.PlayDeathSfx();
            }
        }

        /// <summary>
        /// Plays the hero's death animation and opens the game-over screen. Scene subclasses may
        /// override this.
        /// </summary>
        protected virtual void HeroKilled()
        {
            heroController.animatorSetTrigger("DeathTrigger");
            ShowGameOver(null, true);
        }

        protected virtual void AllyKilled(AllyController allyController)
        {
            allyController.Kill();
        }

        /// <summary>
        /// Handles an enemy kill in a fixed order: kill, experience and level check, loot drop,
        /// quest kill check, then on-kill spell effects.
        /// </summary>
        protected virtual void EnemyKilled(EnemyController enemyController, CharBaseController attacker, bool isSpell)
        {
            enemyController.Kill();
            
            // XQContext.EnemyKilled returns true when this kill made the hero level up, which
            // triggers the level-up feedback.
            if (XQContext.EnemyKilled(enemyController.Enemy))
            {
                HandleLevelUp();
            }

            // Loot is dropped around the enemy's position and spread out by its collider radius,
            // with the enemy passed in as the drop source.
            CreatePickableItem(enemyController.transform.position, enemyController.ColliderRadius,
                XQConsts.DropItemsSource.MonsterKill, enemyController.Enemy, null);
            
            CheckKillTaskCompleted(enemyController);

            if (attacker != null)
            {
                // On-kill spell effects fire only when the hero made the kill with a non-spell
                // attack.
                if (attacker.IsCharHero && !isSpell)
                {
                    ApplyOnEnemyKilledSpellEffects(attacker);
                }
            }
        }

        /// <summary>
        /// Plays the level-up particles, panel and sound, then broadcasts CharsInfoUpdated and
        /// HeroLevelUpdated to listeners in the scene. Exceptions are logged, so a failing visual
        /// does not interrupt the kill handling that called it.
        /// </summary>
        protected void HandleLevelUp()
        {
            try
            {
                LevelPrefabs.CreateInstance("Particles/LevelUpEffect", heroController.gameObject.transform);
                levelUpPanel.ShowLevelUp(hero.CharLevel);
                PlaySfx("Game/LevelUp");
                // inform listeners
                BroadcastMessage("CharsInfoUpdated", SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("HeroLevelUpdated", SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }

        #endregion

        #region BREAKABLE

        /// <summary>
        /// Breaks a breakable object the first time it is attacked. Later attacks on an opened
        /// object do nothing.
        /// </summary>
        public void HandleBreakableAttacked(CharBaseController attacker, BreakableObject breakable)
        {
            if (!breakable.HasBeenOpened)
            {
                breakable.BreakObject();

                // Openable items drop from the Treasure table, and other breakables from the
                // Breakable table.
                CreatePickableItem(breakable.transform.position, breakable.GetColliderRadius(),
                    breakable.IsOpenableItem ? XQConsts.DropItemsSource.Treasure : XQConsts.DropItemsSource.Breakable,
                    null, null);

                // Stores the opened state under the scene location and object id, which lets a
                // later scene load restore it.
                XQContext.SetObjectOpened(SceneLocationId, breakable.ObjectId, breakable.IsOpenableItem);
            }
        }

        #endregion

        #region PICKABLE

        /// <summary>
        /// Applies a pickable the hero touched and removes it from the world, unless it is an
        /// inventory item and the inventory is full. In that case the pickable stays and a toast is
        /// shown.
        /// </summary>
        public void PickablePicked(PickableObject pickable,
            HeroController heroController)
        {
            bool inventoryIsFull = false;

            GameCardEquipment equipment = null;
            GameCardItem card = null;

            // IsRemoved guards against the same pickable being collected twice.
            if (!pickable.IsRemoved)
            {
                string pickupSfx = "Env/DropOthers";

                if (pickable.IsEquipment)
                {
                    // Equipment is rebuilt from the pickable's stored type, rarity, set number,
                    // identification flag and affix data. It is added without any inventory-space
                    // check.
                    equipment = new GameCardEquipment(pickable.EquipmentType, pickable.EquipmentRarity,
                        pickable.EquipmentSetNumber, pickable.EquipmentIsUnidentified);
                    equipment.InitAffixes(pickable.EquipmentAffixesSlots, pickable.EquipmentAffixesCount);
                    XQContext.Equipments.Add(equipment);
                }
                else
                {
                    // Quest items only advance the task counter. The card is made for the pickup
                    // panel and is not added to the inventory.
                    if (pickable.ItemType.IsQuestItem())
                    {
                        IncreaseTaskQuantity(pickable.QuestCounterId);
                        card = new GameCardItem(pickable.ItemType);
                    }
                    else
                    {
                        if (pickable.ItemType.IsItemAddedToInventory())
                        {
                            // Inventory items need free space. When there is none, the flag below
                            // keeps the pickable in the world.
                            if (hero.HasInventorySpace())
                            {
                                card = new GameCardItem(pickable.ItemType);
                                XQContext.Items.Add(card);

                                if (pickable.ItemType.IsPotion())
                                {
                                    pickupSfx = "Env/DropPotion";
                                }

                                BroadcastMessage("HeroInventoryUpdated", SendMessageOptions.DontRequireReceiver);
                            }
                            else
                            {
                                inventoryIsFull = true;
                            }
                        }
                        else
                        {
                            if (pickable.ItemType == XQConsts.ItemCardTypes.GoldCoins)
                            {
                                // Gold goes straight to the save slot and shows a floating gold
                                // amount, with no card. The pickup panel therefore receives both
                                // equipment and card as null.
                                XQContext.Slot.PlayerGold += pickable.GoldAmount;
                                GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Gold, heroController, pickable.GoldAmount);
                                pickupSfx = "Env/PickupCoin";
                            }
                            else if (pickable.ItemType == XQConsts.ItemCardTypes.ArcaneStone)
                            {
                                // Arcane stones add to the slot's arcane count. The card is only
                                // for the pickup panel.
                                XQContext.Slot.PlayerArcanes += pickable.ArcanesAmount;
                                card = new GameCardItem(pickable.ItemType);
                            }
                        }
                    }
                }

                if (!inventoryIsFull)
                {
                    pickable.RemoveFromGame();
                    PlaySfx(pickupSfx);

                    // Pickables flagged DontDisplayPickupPanel are collected silently, apart from
                    // the sound.
                    if (!pickable.DontDisplayPickupPanel)
                    {
                        GamePickupPanel.DisplayPickup(pickupContainer, equipment, card);
                    }
                }
                else
                {
                    PlaySfx("Game/Negative");
                    string toastStr = XRes.GetString("itemInventoryFull") + "!";
                    GameUIHelper.CreateToast(toastStr);
                }
            }
        }

        /// <summary>
        /// Rolls the drops for a kill or a broken object and spawns them in a ring around position.
        /// It does nothing in the tutorial.
        /// </summary>
        void CreatePickableItem(
            Vector3 position,
            float colliderRadius,
            XQConsts.DropItemsSource source,
            Enemy enemy,
            string specialObjectId)
        {
            if (XQContext.IsTutorial)
                return;

            float heroRot = heroController.transform.rotation.eulerAngles.y;

            List<float> rots = new List<float>();
            // The first five drops get distinct yaw offsets, drawn at random without repetition
            // from these five, relative to the hero's facing. Example: with the hero at yaw 90,
            // drawing -60 gives 30, and -60 can't be drawn again in this call.
            rots.AddRange(new[] { 0f, -60f, -120f, 60f, 120f });

            bool itemPicked = false;

            List<ItemDropResult> droppedItems = ItemSearchHandler.GetDroppedItem(
                SceneLocationId,
                XQContext.Hero,
                source,
                enemy,
                specialObjectId);

            foreach (ItemDropResult itemResult in droppedItems)
            {
                if (itemResult.ResultType != ItemDropResult.ResultTypes.Nothing)
                {
                    float spawnAngle = 0;

                    if (rots.Count > 0)
                    {
                        int rndIdx = XQGameContext.Rnd.Next(rots.Count);
                        spawnAngle = heroRot + rots[rndIdx];
                        rots.RemoveAt(rndIdx);
                    }
                    else
                    {
                        // From the sixth drop on, the offset is a random integer drawn from the
                        // -120 to 120 range, so positions may overlap.
                        spawnAngle = heroRot + XQGameContext.Rnd.Next(-120, 120);
                    }

                    if (itemResult.ResultType == ItemDropResult.ResultTypes.Consumable)
                    {
                        // Consumables (gold, arcanes, potions and so on) go through
                        // CreatePickableDropObject, marked as not dropped from the inventory, so
                        // auto-pickup rules apply.
                        CreatePickableDropObject(
                            itemResult.FoundConsumableType,
                            itemResult.FoundGoldAmount,
                            itemResult.FoundArcanesAmount,
                            source,
                            position,
                            spawnAngle,
                            colliderRadius,
                            false);
                    }
                    else if (itemResult.ResultType == ItemDropResult.ResultTypes.Equipment)
                    {
                        GameCardEquipment equipment = new GameCardEquipment(itemResult.FoundEquipmentType);

                        var resource = default(GameObject);
                        // Weapons and shields are shown on a weapon holder with the actual weapon
                        // model. Every other equipment category drops as a sack.
                        var isWeapon = equipment.EquipmentCategory == XQConsts.EquipCategories.Weapon ||
                                       equipment.EquipmentCategory == XQConsts.EquipCategories.Shield;
                        if (isWeapon)
                        {
                            resource = Resources.Load("Pickable/WeaponsHolder") as GameObject;
                        }
                        else
                        {
                            resource = Resources.Load("Pickable/Sack01") as GameObject;
                        }

                        if (resource != null)
                        {
                            GameObject go = Instantiate(resource) as GameObject;
                            PickableObject pickObj = go.GetComponent<PickableObject>();
                            pickObj.Source = source;

                            pickObj.IsEquipment = true;
                            pickObj.EquipmentType = itemResult.FoundEquipmentType;
                            pickObj.EquipmentSetNumber = itemResult.FoundEquipmentSetNumber;
                            pickObj.EquipmentIsUnidentified = itemResult.FoundEquipmentIsUnidentified;
                            pickObj.EquipmentAffixesSlots = itemResult.FoundEquipmentAffixesSlots;
                            pickObj.EquipmentAffixesCount = itemResult.FoundEquipmentAffixesCount;
                            pickObj.EquipmentRarity = itemResult.FoundEquipmentRarity;
                            pickObj.GoldAmount = 0;
                            pickObj.ArcanesAmount = 0;

                            // The object is turned to spawnAngle and pushed forward by three
                            // quarters of the collider radius. A radius of 2 puts the drop 1.5
                            // units from the center.
                            pickObj.gameObject.transform.position = position;
                            pickObj.gameObject.transform.rotation = Quaternion.Euler(0, spawnAngle, 0);
                            pickObj.gameObject.transform.position += pickObj.gameObject.transform.forward *
                                                                     colliderRadius *
                                                                     0.75f;
                            // enable automatic pickup
                            pickObj.EnableAutoPickup();

                            // weapon model
                            if (isWeapon)
                            {
                                GameObject weaponResource = LevelPrefabs.GetWeaponPrefab(equipment);

                                if (weaponResource != null)
                                {
                                    // The weapon model is placed under the holder's Weapon child,
                                    // given the holder's layer and light probes, and tilted -90
                                    // degrees on x with a random yaw between -90 and 90 degrees.
                                    Transform weaponHolder = pickObj.gameObject.FindByName<Transform>("Weapon");
                                    GameObject weaponObj = Instantiate(weaponResource, weaponHolder) as GameObject;
                                    UIHelper.SetLayerRecursively(weaponObj, pickObj.gameObject.layer);
                                    UIHelper.EnableProbesRecursively(weaponObj);
                                    weaponObj.transform.localPosition = Vector3.zero;
                                    weaponObj.transform.localRotation = Quaternion.Euler(-90f,
                                        XQGameContext.Rnd.Next(-90, 90), 0);
                                }
                            }

                            // The drop sound plays at most once per call, 0.2 seconds after the
                            // drop, and only equipment drops set it off.
                            if (!itemPicked)
                            {
                                string pickupSfx = "Env/DropOthers";
                                StartCoroutine(PlaySfxDelayed(pickupSfx, 0.2F));
                                itemPicked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spawns one non-equipment pickable of itemType with the given gold and arcane amounts,
        /// placed like an equipment drop: turned to spawnAngle and pushed out by 0.75 of the
        /// collider radius. Nothing is spawned if no prefab exists for the type.
        /// </summary>
        void CreatePickableDropObject(
            XQConsts.ItemCardTypes itemType,
            int goldAmount,
            int arcanesAmount,
            XQConsts.DropItemsSource source,
            Vector3 position,
            float spawnAngle,
            float colliderRadius,
            bool isInventoryDropped)
        {
            GameObject resource = LevelPrefabs.GetPickablePrefab(itemType);

            if (resource != null)
            {
                GameObject go = Instantiate(resource) as GameObject;
                PickableObject pickObj = go.GetComponent<PickableObject>();
                pickObj.Source = source;
                pickObj.IsEquipment = false;
                pickObj.ItemType = itemType;
                pickObj.GoldAmount = goldAmount;
                pickObj.ArcanesAmount = arcanesAmount;

                pickObj.gameObject.transform.position = position;
                pickObj.gameObject.transform.rotation = Quaternion.Euler(0, spawnAngle, 0);
                pickObj.gameObject.transform.position += pickObj.gameObject.transform.forward * colliderRadius * 0.75f;

                // enable automatic pickup
                // if not quest item and not from dropped items
                if (!isInventoryDropped && !itemType.IsQuestItem())
                {
                    switch (itemType)
                    {
                        case XQConsts.ItemCardTypes.GoldCoins:
                        case XQConsts.ItemCardTypes.ArcaneStone:
                            // Gold and arcane stones don't take inventory space, so they always
                            // auto-pickup.
                            pickObj.EnableAutoPickup();
                            break;
                        default:
                        {
                            // Other items auto-pickup only if the inventory has room at the moment
                            // they drop. The check is not repeated later.
                            if (hero.HasInventorySpace())
                            {
                                pickObj.EnableAutoPickup();
                            }

                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region RESCUABLE NPCS

        /// <summary>
        /// Returns false for an NPC that has already been rescued. Otherwise it advances the rescue
        /// count and returns whether a completion dialogue was started.
        /// </summary>
        public bool RescuableNpcRescued(NpcRescuableController npc,
            HeroController heroController)
        {
            return !npc.IsRescued && IncreaseTaskRescuablesQuantity(npc);
        }

        /// <summary>
        /// Counts one rescue toward the active task and refreshes the task panel. If that finishes
        /// the task, it either starts the completion dialogue with this NPC or completes the task
        /// at once.
        /// </summary>
        bool IncreaseTaskRescuablesQuantity(NpcRescuableController npc)
        {
            bool dialogueCreated = false;
            XQContext.IncreaseTaskQuantity(npc.QuestCounterId);
            
            activeTaskPanel.UpdateCount();
            if (XQContext.IsTaskCompleted())
            {
                // The dialogue runs only when the active task controller completes on rescue and
                // has a dialogue camera. In every other completed case, TaskCompleted is called
                // directly.
                if (activeTaskController != null && activeTaskController.CompleteOnNpcRescued)
                {
                    activeTaskController.IsCompleted = true;
                    if (activeTaskController.DialogueCamera != null)
                    {
                        // Turns the NPC toward the hero and stores it in dialogueNpcRescuable, so
                        // the dialogue callback can remove it afterwards.
                        npc.transform.LookAt(heroController.transform);
                        activeTaskController.DialogueChar = npc.gameObject;
                        dialogueNpcRescuable = npc;
                        StartCharsDialogue(
                            activeTaskController,
                            NpcRescuable_DialogueCompleted,
                            false,
                            true);
                        dialogueCreated = true;
                    }
                }

                if (!dialogueCreated)
                {
                    TaskCompleted();
                }
            }

            return dialogueCreated;
        }

        /// <summary>
        /// Dialogue callback for a rescue: it completes the task, then plays the NPC's removal
        /// animation and clears the stored reference so it is not used again.
        /// </summary>
        void NpcRescuable_DialogueCompleted(QuestInfo quest, QuestTaskInfo task, bool isQuestActivator,
            bool isAccepted)
        {
            TaskCompleted();

            if (dialogueNpcRescuable != null)
            {
                dialogueNpcRescuable.AnimateAndRemove();
                dialogueNpcRescuable = null;
            }
        }

        /// <summary>
        /// When the scene loads, hides the rescuable NPCs whose quest counter ids the active task
        /// has already counted, including NPCs that are currently inactive.
        /// </summary>
        protected void RemoveRescuablesAlreadyRescued()
        {
            if (XQContext.ActiveTask.TaskCounterItemIds != null)
            {
                // rescuable
                NpcRescuableController[] rescuables =
                    gameObject.GetComponentsInChildren<NpcRescuableController>(true);
                foreach (NpcRescuableController r in rescuables)
                {
                    if (XQContext.ActiveTask.TaskCounterItemIds.Contains(r.QuestCounterId))
                    {
                        r.gameObject.SetActive(false);
                    }
                }
            }
        }

        #endregion

        #region PICKABLE ALREADY PICKED

        /// <summary>
        /// Same restore step for quest pickables: those whose counter id the active task already
        /// holds are deactivated, so they can't be collected again.
        /// </summary>
        protected void RemovePickablesAlreadyPicked()
        {
            if (XQContext.ActiveTask.TaskCounterItemIds != null)
            {
                // pickable
                PickableObject[] pickables =
                    gameObject.GetComponentsInChildren<PickableObject>(true);
                foreach (PickableObject pickable in pickables)
                {
                    if (XQContext.ActiveTask.TaskCounterItemIds.Contains(pickable.QuestCounterId))
                    {
                        pickable.gameObject.SetActive(false);
                    }
                }
            }
        }

        #endregion

        #region NPC

        /// <summary>
        /// Sets the IsTalking animator bool, and quietly does nothing when the NPC or its animator
        /// is missing.
        /// </summary>
        protected void SetNpcTalking(NpcSimpleController npc, bool value)
        {
            if (npc != null && npc.Anim != null)
            {
                npc.Anim.SetBool("IsTalking", value);
            }
        }

        /// <summary>
        /// Fires the Wave trigger. There is no null check here, so callers must pass an NPC that
        /// has an animator.
        /// </summary>
        protected void SetNpcWaving(NpcSimpleController npc)
        {
            npc.Anim.SetTrigger("Wave");
        }

        #endregion

        #endregion

        #region SPAWN

        /// <summary>
        /// Builds an Enemy at a level computed from the hero, the scene location, type, variant and
        /// grade, then attaches the controller class that matches its type to enemyGo. Null spawn
        /// properties are replaced with defaults.
        /// </summary>
        public EnemyController SpawnEnemy(
            XQConsts.EnemiesTypes enemyType,
            XQConsts.EnemiesVariants enemyVariant,
            XQConsts.EnemiesGrades enemyGrade,
            EnemySpawnProperties spawnProperties,
            GameObject enemyGo)
        {
            int enemyLevel = LevelHelper.GetEnemyLevel(XQContext.Hero, SceneLocationId, enemyType, enemyVariant,
                enemyGrade);

            Enemy enemy = new Enemy(enemyType, enemyVariant, enemyGrade, enemyLevel);
            Type controllerType = EnemyStatsHelper.GetEnemyController(enemy.EnemyType);

            // Create Controller
            EnemyController enemyController =
                EnemyController.Generate(
                    enemyGo,
                    enemy,
                    controllerType,
                    spawnProperties != null ? spawnProperties : new EnemySpawnProperties());

            return enemyController;
        }

        /// <summary>
        /// Builds an Ally at the level the caller supplies and attaches the controller class
        /// matching allyType to allyGo. SummonAlly passes the spell level.
        /// </summary>
        public AllyController SpawnAlly(XQConsts.AllyTypes allyType,
            int charLevel,
            GameObject allyGo)
        {
            Ally ally = new Ally(allyType, charLevel);
            Type controllerType = EnemyStatsHelper.GetAllyController(allyType);

            // Create Controller
            AllyController allyController =
                AllyController.Generate(
                    allyGo,
                    ally,
                    controllerType);

            return allyController;
        }

        #endregion
        
        #region DIALOGUE

        /// <summary>
        /// Starts a character dialogue by fading the screen. The task controller, callback and
        /// activator flag are kept in fields for the fader handlers to use later.
        /// </summary>
        protected bool StartCharsDialogue(
            QuestTaskController taskController,
            DialogueCompletedDelegate completedDelegate,
            bool isQuestActivator,
            bool activatePlayerCamera)
        {
            dialogueTaskController = taskController;
            dialogueCompletedDelegate = completedDelegate;
            dialogueIsQuestActivator = isQuestActivator;
            
            // Player input is turned off before the fade, so the hero can't act while the dialogue
            // starts.
            EnableUserIteraction(false, activatePlayerCamera);
            SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
            // The handlers are subscribed before FadeIn, so the fade's completion events reach
            // them and go on with the dialogue.
            fader.FadeInCompleted += DialogueFader_FadeInCompleted;
            fader.FadeOutCompleted += DialogueFader_FadeOutCompleted;
            fader.FadeIn();
            
            // Always returns true.
            return true;
        }

        #endregion
    }
}
