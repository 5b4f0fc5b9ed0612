namespace Zenvodor.XQuestARPG1.Game.Scenes;

using System;
using System.Collections.Generic;
using System.Linq;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;

using UnityEngine;

using BeautifyEffect;
using ControlFreak2;
using ControlFreak2.Internal;

/// <summary>
/// Enriches functionalities of the base scene. Must be added to all non-UI scenes.
/// </summary>
public abstract partial class GameScene : BaseUIScene
{

    #region Auto quest functions
    /// <summary>
    /// Auto mode states.
    /// </summary>
    private enum AutoModesStatuses
    {
        /// <summary>
        /// Not set.
        /// </summary>
        None,

        /// <summary>
        /// Game over
        /// </summary>
        GameOver,

        /// <summary>
        /// Wait to let current status to finish.
        /// </summary>
        Wait,

        /// <summary>
        /// Don't do anything.
        /// </summary>
        Idle,

        /// <summary>
        /// If has a trigger - move towards it. Once in range - complete the task!
        /// </summary>
        TaskTrigger,

        /// <summary>
        /// If has activatable objects - mover torward them and complete the task!
        /// </summary>
        TaskActivate,

        /// <summary>
        /// Has pickables assigned, move torwards them and auto complete the task!
        /// </summary>
        TaskPickables,

        /// <summary>
        /// Has rescuables assigned, move torwards them and auto complete the task!
        /// </summary>
        TaskRescuables,

        /// <summary>
        /// Move to location and leave it - auto complete the task!
        /// </summary>
        TaskLocation,

        /// <summary>
        /// Clear all game objects along the way torwards the task controller!
        /// </summary>
        TaskClearArea,

        /// <summary>
        /// Move torwards gameTeleport island back and auto complete the task!
        /// </summary>
        TaskTeleport,

        /// <summary>
        /// Attacking enemies.
        /// </summary>
        Attacking,

        /// <summary>
        /// Going to breakables.
        /// </summary>
        GoingToBreakables,

        /// <summary>
        /// Going to side quest.
        /// </summary>
        GoingToSideQuest,

        /// <summary>
        /// Going to side location.
        /// </summary>
        GoingToSideLocation,
    }

    /// <summary>
    /// Game scene future! States the game can be in.
    /// </summary>
    public enum GameStatuses
    {
        /// <summary>
        /// Normal, non-changing state of the game.
        /// </summary>
        Normal,

        /// <summary>
        /// Game over state.
        /// </summary>
        GameOver,

        /// <summary>
        /// Changing states, e.g. between act1 and act2 of the game.
        /// </summary>
        Transition,
    }

    #region Pickables
    /// <summary>
    /// Check for pickables in non-straight way proximity - e.g. when hero is stuck by breakables!
    /// </summary>
    private void AutoCheckForBrekables()
    {
        // Two phases keyed on amStatus: while not heading to a breakable it scans for one, and
        // once heading to one it only checks for arrival, removal or timeout.
        if (this.amController != null)
        {
            // Nothing is scanned or checked while the location dialog is open, but the timeout
            // clock keeps running, so a target can time out on the first check after the dialog
            // closes.
            if (this.locationConfirmDlg != null && this.locationConfirmDlg.IsOpen)
            {
                return;
            }

            if (this.amStatus != AutoModesStatuses.GoingToBreakables)
            {
                // start going to detected breakable
                LayerMask layerMask = 1 << XQContext.Layers.Breakable;
                // Scan radius in world units; wider than the 15 used for pickables.
                float distance = 22f;

                // Probe origin is half a unit above the hero's pivot.
                GameObject bo = AIUtils.GetFirstInRange(this.amController.transform, new Vector3(0f, 0.5f, 0f), distance, layerMask);
                if (bo != null)
                {
                    // The hit collider may sit on a child, so the BreakableObject is looked up on
                    // the parents.
                    this.amBreakableTarget = bo.GetComponentInParent<BreakableObject>();
                    if (this.amBreakableTarget != null)
                    {
                        // Status changes only when a path is accepted; otherwise amBreakableTarget
                        // stays set while the status is unchanged, so the next call scans again.
                        if (this.amController.MoveToTarget(this.amBreakableTarget.gameObject))
                        {
                            this.amStatus = AutoModesStatuses.GoingToBreakables;

                            // 20 sec timeout
                            this.timeoutGoingToBreakables = Time.time + 20f;
                        }
                    }
                }
            }
            else
            {
                // check if reached the target breakable
                if (this.amBreakableTarget == null || this.amBreakableTarget.gameObject == null)
                {
                    // Unity reports a destroyed object as null, so this also covers a breakable
                    // broken by something else.
                    this.amBreakableTarget = null;
                    this.amStatus = AutoModesStatuses.Idle;
                }
                else
                {
                    float distance = Vector3.Distance(this.amController.transform.position, this.amBreakableTarget.transform.position);
                    // Strictly under 4 units; at exactly 4 the hero keeps moving until the
                    // timeout.
                    if (distance < 4f)
                    {
                        // attack breakable and stop moving in one frame
                        this.HandleBreakableAttacked(this.heroController, this.amBreakableTarget);

                        // Cleared right after the attack so the next call scans afresh instead of
                        // attacking the same object again.
                        this.amBreakableTarget = null;
                        this.amStatus = AutoModesStatuses.Idle;
                    }
                    else if (Time.time > this.timeoutGoingToBreakables)
                    {
                        if (this.amBreakableTarget != null && this.amBreakableTarget.gameObject != null)
                        {
                            // On timeout the breakable is attacked from wherever the hero stands,
                            // so a hero blocked on the way still clears it. A start at 100s times
                            // out after 120s.
                            this.HandleBreakableAttacked(this.heroController, this.amBreakableTarget);
                        }

                        this.amBreakableTarget = null;
                        this.amStatus = AutoModesStatuses.Idle;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calculates items near by.
    /// </summary>
    private void AutoCheckForPickables()
    {
        // Picks up the first pickable within 15 units straight away, without walking to it; one
        // item per call.
        if (this.amController != null)
        {
            LayerMask layerMask = 1 << XQContext.Layers.Pickable;
            float distance = 15f;

            GameObject g = AIUtils.GetFirstInRange(this.amController.transform, new Vector3(0f, 0.5f, 0f), distance, layerMask);
            if (g != null)
            {
                PickableObject pickable = g.GetComponent<PickableObject>();

                if (pickable != null)
                {
                    // Picked and logged before Destroy, since the log reads fields of the same
                    // object.
                    this.PickablePicked(pickable, this.heroController);

                    // For non-equipment the equipment columns are empty strings and gold goes in
                    // the slot used for the set number, so every entry has the same column count.
                    XQContext.X.Log("PICKABLE", "Pickable",
                        pickable.Source.ToString(),
                        pickable.IsEquipment,
                        !pickable.IsEquipment ? pickable.ItemType.ToString() : pickable.EquipmentType.ToString(),
                        !pickable.IsEquipment ? pickable.GoldAmount : pickable.EquipmentSetNumber,
                        !pickable.IsEquipment ? string.Empty : pickable.EquipmentRarity.ToString(),
                        !pickable.IsEquipment ? string.Empty : pickable.EquipmentAffixesSlots.ToString(),
                        !pickable.IsEquipment ? string.Empty : pickable.EquipmentAffixesCount.ToString(),
                        !pickable.IsEquipment ? string.Empty : new GameCardEquipment(pickable.EquipmentType).GoldCost.ToString("#,##0")
                    );

                    // Without removal the same pickable would be found and picked again on the
                    // next scan.
                    Destroy(pickable.gameObject);
                }
            }
        }
    }
    #endregion

    #region Enemies
    /// <summary>
    /// Auto detect and attack enemies.
    /// </summary>
    private void AutoCheckForEnemies()
    {
        if (this.amController != null)
        {
            // amStatusPrev is saved only on entry to Attacking, so repeated detections don't
            // overwrite it with Attacking itself.
            bool hasEnemies = this.amController.CheckForEnemies();
            if (hasEnemies)
            {
                if (this.amStatus != AutoModesStatuses.Attacking)
                {
                    XQContext.X.Log("ATTACK", "Start attacking");
                    this.amStatusPrev = this.amStatus;
                    this.amStatus = AutoModesStatuses.Attacking;
                }
            }
            else
            {
                if (this.amStatus == AutoModesStatuses.Attacking)
                {
                    // Ends in Idle, not in the saved previous status.
                    XQContext.X.Log("ATTACK", " Attack complete. Return to status Idle");
                    this.amStatus = AutoModesStatuses.Idle;
                }
            }
        }
    }

    /// <summary>
    /// Find next quest task and move torwards the target entity.
    /// </summary>
    /// <returns>Returns value if any specific quest targets are found. Main target is clear the area - e.g. non repeat locations.</returns>
    private bool AutoMoveToNextQuestTask()
    {
        // Non-repeatable locations ignore task data: enemies first, then the exit of the first
        // GameLocation found. Returns false if neither exists.
        if (this.IsNonRepeatableLocation)
        {
            GameObject target = this.AutoFindAliveEnemy();
            if (target != null)
            {
                this.amMoveTarget = target;
                this.amController.MoveToTarget(this.amMoveTarget);
                XQContext.X.Log("TASK", "Non repeat location - clear area.");
                this.amStatus = AutoModesStatuses.TaskClearArea;
                return true;
            }
            else
            {
                GameLocation[] locations = this.GetComponentsInChildren<GameLocation>();
                if (locations != null && locations.Length > 0)
                {
                    this.amMoveTarget = locations[0].Exit;
                    this.amController.MoveToTarget(this.amMoveTarget);
                    XQContext.X.Log("TASK", "Non repeat location - move to exit.");
                    this.amStatus = AutoModesStatuses.TaskLocation;
                    return true;
                }
            }
        }
        else
        {
            // Branch order sets precedence when a task has several completion rules: trigger,
            // pickables, rescuables, active object, location, area clear, teleport. The pickables
            // and rescuables branches don't return true, so they end at the final return false.
            if (XQContext.ActiveTask != null && this.activeTaskController != null)
            {
                this.currentTaskId = this.activeTaskController.TaskId;

                if (this.activeTaskController.CompleteOnTrigger != null)
                {
                    this.amTriggerTarget = this.activeTaskController.CompleteOnTrigger;
                    this.amController.MoveToTarget(this.amTriggerTarget);
                    XQContext.X.Log("TASK", "Task has trigger. Move torwards the trigger.");
                    this.amStatus = AutoModesStatuses.TaskTrigger;
                    return true;
                }
                else if (this.activeTaskController.CompleteOnPickablePicked != null)
                {
                    this.amPickables = new List<PickableObject>();
                    // Pickables are collected only under the task controller, unlike rescuables,
                    // which come from the whole scene.
                    this.amPickables.AddRange(this.activeTaskController.GetComponentsInChildren<PickableObject>());

                    this.amStatus = AutoModesStatuses.TaskPickables;

                    this.currentPickablesIndex = 0;
                    // With no pickables under the controller this only logs an error; the status
                    // is already TaskPickables.
                    this.AutoMoveToNextPickable();

                    XQContext.X.Log("TASK", "Task has pickables.");
                }
                else if (this.activeTaskController.CompleteOnNpcRescued)
                {
                    this.amRescuables = new List<NpcRescuableController>();
                    this.amRescuables.AddRange(this.gameObject.GetComponentsInChildren<NpcRescuableController>());

                    this.amStatus = AutoModesStatuses.TaskRescuables;

                    this.currentReascuablesIndex = 0;
                    this.AutoMoveToNextRescuable();

                    XQContext.X.Log("TASK", "Task has rescuables.");
                }
                else if (this.activeTaskController.CompleteOnActiveGameObject != null)
                {
                    // don't move but wait to complete task!
                    this.amStatus = AutoModesStatuses.TaskActivate;
                    // The hero is not moved here; the task is expected to complete on its own.
                    XQContext.X.Log("TASK", "Task requires active object active. Wait for auto complete task id: " + this.currentTaskId);
                    return true;
                }
                else if (!string.IsNullOrEmpty(this.activeTaskController.CompleteOnLocationEnter))
                {
                    this.amStatus = AutoModesStatuses.TaskLocation;

                    // If several locations share the id, the last one wins; none found throws and
                    // stops auto mode.
                    this.amLocationTarget = this.locations.Where(x => x.LocationId == this.activeTaskController.CompleteOnLocationEnter).LastOrDefault();
                    if (this.amLocationTarget == null)
                    {
                        throw new Exception($"TASK LOCATION CANNOT BE FOUND: {this.activeTaskController.CompleteOnLocationEnter}");
                    }
                    else
                    {
                        this.amController.MoveToTarget(this.amLocationTarget.Exit.gameObject);
                    }

                    XQContext.X.Log("TASK", "Task requires move to location: " + this.activeTaskController.CompleteOnLocationEnter);

                    return true;
                }
                else if (this.activeTaskController.CompleteOnAreaClear ||
                    this.activeTaskController.CompleteOnBossKilled ||
                    this.activeTaskController.AutoModeClearArea)
                {
                    // Prefer a live enemy; with none left the hero walks to the task controller
                    // itself.
                    GameObject enemyTarget = this.AutoFindAliveEnemy();
                    if (enemyTarget != null)
                    {
                        this.amMoveTarget = enemyTarget;
                    }
                    else
                    {
                        this.amMoveTarget = this.activeTaskController.gameObject;
                    }

                    this.amController.MoveToTarget(this.amMoveTarget);
                    XQContext.X.Log("TASK", "Task must clear area. Move torwards the task controller.");
                    this.amStatus = AutoModesStatuses.TaskClearArea;

                    return true;
                }
                else if (this.activeTaskController.CompleteOnTeleportBack)
                {
                    this.amStatus = AutoModesStatuses.TaskTeleport;
                    this.amMoveTarget = this.gameTeleport.gameObject;
                    this.amController.MoveToTarget(this.amMoveTarget);
                    XQContext.X.Log("TASK", "Task requires move to teleport");
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Find first available enemy that is active, alive and normal status.
    /// </summary>
    /// <returns>Returns the game object to auto clear, or null when none is found.</returns>
    private GameObject AutoFindAliveEnemy()
    {
        // Without includeInactive only active children are returned; activeInHierarchy is checked
        // again in the filter. Hierarchy order decides which enemy is first.
        EnemyController[] enemies = this.GetComponentsInChildren<EnemyController>();

        EnemyController first = enemies.
            Where(x => x.gameObject.activeInHierarchy && x.IsAllyAny == false && x.Enemy.Status == XQConsts.CharStatuses.Normal).
            FirstOrDefault();

        if (first != null)
        {
            return first.gameObject;
        }

        // fallback to region spawner! Check if CompleteOnAreaClear - sopawner can be there but spawning is not completed!
        EnemyRegionSpawner[] spawners = this.gameObject.GetComponentsInChildren<EnemyRegionSpawner>();
        for (int i = 0; i < spawners.Length; i++)
        {
            if (!spawners[i].IsSpawnCompleted)
            {
                return spawners[i].gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Move torwards the next pickable assigned
    /// </summary>
    private void AutoMoveToNextPickable()
    {
        // Out-of-range indices only log; no move is issued.
        if (this.currentPickablesIndex < this.amPickables.Count)
        {
            PickableObject pickable = this.amPickables[this.currentPickablesIndex];
            this.amController.MoveToTarget(pickable.gameObject);
        }
        else
        {
            XQContext.X.Log("ERROR", "AUTO NO NEXT PICKABLED TO MOVE ON. CURRENT INDEX: " + this.currentPickablesIndex);
        }
    }

    /// <summary>
    /// Move torwards the next rescuable assigned
    /// </summary>
    private void AutoMoveToNextRescuable()
    {
        // The list is rebuilt on every call and the hero always goes to the first rescuable, so
        // the index set by the caller is not used here. With no rescuables in the scene, the [0]
        // access throws ArgumentOutOfRangeException.
        this.amRescuables = new List<NpcRescuableController>();
        this.amRescuables.AddRange(this.gameObject.GetComponentsInChildren<NpcRescuableController>());

        this.amController.MoveToTarget(this.amRescuables[0].gameObject);
    }

    /// <summary>
    /// Find and destroy first close breakable preventing hero to find way to progress.
    /// </summary>
    public void AutoModeUnstuckHero()
    {
        // amController must be set; unlike the per-frame checks it is not null-checked here.
        LayerMask layerMask = 1 << XQContext.Layers.Breakable;
        float distance = 20f;

        GameObject bo = AIUtils.GetFirstInRange(this.amController.transform, new Vector3(0f, 0.5f, 0f), distance, layerMask);
        if (bo != null)
        {
            this.amBreakableTarget = bo.GetComponentInParent<BreakableObject>();
            if (this.amBreakableTarget != null)
            {
                // Destroyed outright, not attacked, so the hero is freed even if attacking would
                // not break it.
                Destroy(this.amBreakableTarget.gameObject);
                this.amBreakableTarget = null;
            }
        }

        // Returns to Idle even when no breakable was found.
        this.amStatus = AutoModesStatuses.Idle;
    }
    #endregion
    #endregion

    #region Record mode code - not for release
    /// <summary>
    /// Record quest info.
    /// </summary>
    private class RecordModeQuest
    {
        /// <summary>
        /// Act number.
        /// </summary>
        public int ActNum;

        /// <summary>
        /// Quest id.
        /// </summary>
        public string QuestId;

        /// <summary>
        /// Task num.
        /// </summary>
        public int TaskNum;

        /// <summary>
        /// New instance.
        /// </summary>
        public RecordModeQuest()
        {
        }

        /// <summary>
        /// New instance with values.
        /// </summary>
        /// <param name="actNum">Act number.</param>
        /// <param name="questId">Quest id.</param>
        /// <param name="taskNum">Task num.</param>
        public RecordModeQuest(int actNum, string questId, int taskNum)
        {
            this.ActNum = actNum;
            this.QuestId = questId;
            this.TaskNum = taskNum;
        }
    }

    /// <summary>
    /// Prepare the scene for record mode.
    /// </summary>
    private void PrepareRecordMode()
    {
        TestEnvController testEnv = this.gameObject.GetComponentInChildren<TestEnvController>(true);

        // HQ
        Application.targetFrameRate = 240;
        QualitySettings.SetQualityLevel(6, true);
        // 8x multisample anti-aliasing.
        QualitySettings.antiAliasing = 8;

        // enable BF on main camera
        Camera activeCamera = Camera.main;
        Beautify beautify = activeCamera.gameObject.GetComponent<Beautify>();
        if (beautify != null)
        {
            beautify.enabled = true;

            // enable BF on child cameras
            Camera[] childCameras = this.gameObject.GetComponentsInChildren<Camera>(true);
            foreach (Camera childCamera in childCameras)
            {
                Beautify bf = childCamera.gameObject.GetComponent<Beautify>();

                // Only child cameras without Beautify get one, with the main camera's profile;
                // cameras that already have it are left as they are.
                if (bf == null)
                {
                    bf = childCamera.gameObject.AddComponent<Beautify>();
                    bf.profile = beautify.profile;
                }
            }
        }

        // enable controls conditions
        {
            // enable dynamic input controller and left analog
            DynamicRegion[] dynamicInputs = this.gameObject.GetComponentsInChildren<DynamicRegion>(true);
            // Clearing these conditions keeps the on-screen stick and buttons visible on desktop
            // and with the cursor unlocked.
            foreach (DynamicRegion dynamicInput in dynamicInputs)
            {
                dynamicInput.disablingConditions.disableWhenCursorIsUnlocked = false;
                dynamicInput.disablingConditions.disableWhenTouchScreenInactive = false;
                dynamicInput.disablingConditions.mobileModeRelation = DisablingConditionSet.MobileModeRelation.AlwaysEnabled;
            }

            // enable touch buttons
            TouchButton[] touchButtons = this.gameObject.GetComponentsInChildren<TouchButton>(true);
            foreach (TouchButton touchButton in touchButtons)
            {
                touchButton.disablingConditions.disableWhenCursorIsUnlocked = false;
                touchButton.disablingConditions.disableWhenTouchScreenInactive = false;
                touchButton.disablingConditions.mobileModeRelation = DisablingConditionSet.MobileModeRelation.AlwaysEnabled;
            }

            InputRig[] inputRigs = this.gameObject.GetComponentsInChildren<InputRig>(true);
            foreach (InputRig inputRig in inputRigs)
            {
                // Mark all input switches as "new" to force their state to be refreshed, even if isActive states are <current input mode unaware>
                inputRig.rigSwitches.changed = true;
                // Must follow the changed flag, or the rig may skip reapplying switches it
                // considers unchanged.
                inputRig.ApplySwitches(true);
            }
        }
    }

    /// <summary>
    /// Record mode activity.
    /// </summary>
    private void RecordModeUpdate()
    {
        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            // Incremented before the bounds check; past the end further presses do nothing but the
            // index keeps growing.
            XQContext.RecordQuestIdx++;

            if (XQContext.RecordQuestIdx < this.recordQuests.Length)
            {
                RecordModeQuest rq = this.recordQuests[XQContext.RecordQuestIdx];

                // Act info starts with task 0, so stat sub quest or primary quest and then run all task until the current one!
                GameActInfo actInfo = rq.ActNum.GetActInfo();

                // start a new act
                XQContext.BeginNewAct(actInfo);

                QuestInfo info = rq.QuestId.GetQuestInfo();
                // Primary and horse-riding quests start at task 0 and are advanced by completing
                // tasks. TaskNum 3 completes tasks 0 to 2 and leaves task 3 active.
                if (info.QuestType == XQConsts.QuestTypes.Primary || info.QuestType == XQConsts.QuestTypes.HorseRiding)
                {
                    // start primary
                    XQContext.BeginPrimaryQuest(rq.QuestId);

                    // run all tasks!
                    for (int i = 0; i < rq.TaskNum; i++)
                    {
                        XQContext.ActiveTaskCompleted();
                    }
                }
                else
                {
                    // start side quest from the needed task
                    XQContext.BeginSideQuest(info, info.Tasks[rq.TaskNum]);
                }

                // Exit and reload so the scene is rebuilt from the new act and quest state set
                // above.
                this.ExitGame(false, false);
                this.ReloadGameScene();
            }
        }
    }
    #endregion
}
