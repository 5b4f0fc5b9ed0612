/*
 * Runs the scene for location A4O2P1 and stages the Q4_02P quest fights there: a timed series of
 * monster waves, a mini-boss and a boss, each introduced by a fade and a cutscene. Awake looks up
 * the three cutscenes and their completion triggers and hides them all. Start and TaskCompleted
 * then choose what to run from the active task code. Each fight follows one chain: a
 * Start...Cutscene method begins a fade, the fader callback plays the cutscene, and the trigger's
 * OnActivated handler gives control back and spawns the enemies. CurrentWave is shared by the
 * timer handler and EnemyKilled, which completes the area-clear task once the last wave is dead.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O2P1Scene : GameScene
    {
        #region Public Properties
        public GameObject Gate1Open;
        public GameObject Gate1Closed;
        public GameObject MonstersEffects;
        public GameObject WavesContainer;
        #endregion

        #region Private Fields
        /// <summary>
        /// Each cutscene is found by name under this scene object in Awake and kept inactive until
        /// its fade completes; it is stopped and destroyed once its trigger fires.
        /// </summary>
        private Cutscene cutsceneBoss;
        private Cutscene cutsceneMiniBoss;
        private Cutscene cutsceneMonsters;
        /// <summary>
        /// Triggers are added as components to named objects and start inactive; their Id comes
        /// from GameCutSceneTriggerCodes, and the handlers receive that id without using it.
        /// </summary>
        private GameCutSceneTrigger cutSceneBossTrigger;
        private GameCutSceneTrigger cutSceneMiniBossTrigger;
        private GameCutSceneTrigger cutsceneMonstersTrigger;
        /// <summary>
        /// ActivateMonstersWaves sets this to 1 and each task timer expiry advances it; a value of
        /// 5 or more means the final wave has spawned, which enables the clear check in
        /// EnemyKilled.
        /// </summary>
        private int CurrentWave;
        #endregion

        public override string SceneLocationId
        {
            get { return "A4O2P1"; }
        }
        protected override float HeroAgentStepOffset
        {
            get { return 0.25f; }
        }
        protected override float HeroAgentSlopeLimit
        {
            get { return 30; }
        }
        protected override bool HeroLightEnabled
        {
            get
            {
                return true;
            }
        }

        #region Unity Methods
        public override void Awake()
        {
            base.Awake();
            InitSceneItems();
        }
        #endregion
        #region Private Methods

        #region Init Methods
        private void InitSceneItems()
        {
            // Subscribed in Awake so the timer handler is attached before Start can begin wave 1.
            activeTaskPanel.TimerExpired += ActiveTaskPanel_TimerExpired;
            this.cutsceneBoss = this.gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
            this.cutsceneMiniBoss = this.gameObject.FindByName("CutsceneMiniBoss").GetComponent<Cutscene>();
            this.cutsceneMonsters = this.gameObject.FindByName("CutsceneMonsters").GetComponent<Cutscene>();
            this.cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneBossTrigger.Id = (int)Zenvodor.XQuestARPG1.Common.XQConsts.GameCutSceneTriggerCodes.Boss;
            this.cutSceneBossTrigger.OnActivated += this.CutSceneBossTrigger_OnActivated;
            this.cutSceneBossTrigger.gameObject.SetActive(false);
            this.cutSceneMiniBossTrigger = gameObject.FindByName("CutsceneMiniBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneMiniBossTrigger.Id = (int)Zenvodor.XQuestARPG1.Common.XQConsts.GameCutSceneTriggerCodes.MiniBoss;
            this.cutSceneMiniBossTrigger.OnActivated += this.CutSceneMiniBossTrigger_OnActivated;
            this.cutSceneMiniBossTrigger.gameObject.SetActive(false);
            this.cutsceneMonstersTrigger = gameObject.FindByName("CutsceneMonstersCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutsceneMonstersTrigger.Id = (int)Zenvodor.XQuestARPG1.Common.XQConsts.GameCutSceneTriggerCodes.Monsters;
            this.cutsceneMonstersTrigger.OnActivated += this.cutsceneMonstersTrigger_OnActivated;
            this.cutsceneMonstersTrigger.gameObject.SetActive(false);
            this.cutsceneBoss.gameObject.SetActive(false);
            this.cutsceneMiniBoss.gameObject.SetActive(false);
            this.cutsceneMonsters.gameObject.SetActive(false);
        }
        public override void Start()
        {
            base.Start();
            // Quest items are set first so that gates and effects match the current task before
            // any branch below spawns enemies or changes music.
            InitQuestItems();
            // On load the task code picks the state to resume. ClearArea1 starts the waves without
            // replaying the cutscene, and the kill tasks respawn their target directly.
            // InvestigateArea2 removes leftover enemies, while ReturnFort2 or any other quest
            // opens the teleport to base.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_02P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.ClearArea1)
                {
                    ActivateMonstersWaves();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.KillMiniBoss2)
                {
                    // Recorded as the cutscene dialogue task, as TaskCompleted does, although here
                    // the fight starts without a cutscene.
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    SpawnMiniBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.KillBoss2)
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.InvestigateArea2)
                {
                    ClearEnemies(true);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.ReturnFort2)
                {
                    ActivateFinalObjects();
                }
                else
                {
                    SetCurrentMusic("game_dark_2", false);
                }
            }
            else
            {
                ActivateFinalObjects();
            }

        }
        #endregion

        /// <summary>
        /// InitQuestItems runs again so that the gate and effect states follow the now active task,
        /// and then its code chooses a cutscene or a cleanup. Unlike Start, no quest id check is
        /// made here.
        /// </summary>
        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            InitQuestItems();
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.ClearArea1)
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    StartMonstersCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.KillMiniBoss2)
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    StartMiniBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.KillBoss2)
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.InvestigateArea2)
                {
                    // Passing false kills the remaining enemies, whereas the load path in Start
                    // passes true to remove them.
                    ClearEnemies(false);
                }
                else if (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.ReturnFort2)
                {
                    ActivateFinalObjects();
                }
            }
        }

        /// <summary>
        /// Every call first resets to defaults: teleport shown with no destination, gate closed,
        /// effects off. In Q4_02P the gate opens from task id 9 onward (open for 9 or 12, still
        /// closed for 8); with any other quest, or none, it is open. Monster effects show only
        /// during Q4_02P task 7, and the last wave switches them off.
        /// </summary>
        private void InitQuestItems()
        {
            SetActive(gameTeleport.gameObject, true);
            gameTeleport.SetLocationId(null, false);
            SetActive(Gate1Open, false);
            SetActive(Gate1Closed, true);
            SetActive(MonstersEffects, false);
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_02P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 9)
                {
                    SetActive(Gate1Open, true);
                    SetActive(Gate1Closed, false);
                }
            }
            else
            {
                SetActive(Gate1Open, true);
                SetActive(Gate1Closed, false);
            }
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskId == 7)
            {
                SetActive(MonstersEffects, true);
            }
        }

        #region Monsters Logic
        /// <summary>
        /// Ends the monsters cutscene: control returns, wave 1 spawns, battle music starts, time
        /// scale is forced back to 1, and the cutscene is stopped and destroyed.
        /// </summary>
        private void cutsceneMonstersTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            ActivateMonstersWaves();
            SetCurrentMusic("game_battle4", true);
            Time.timeScale = 1;
            cutsceneMonsters.Stop();
            Destroy(cutsceneMonsters.gameObject);
        }
        private void StartMonstersCutscene()
        {
            // Input is disabled before the fade begins, and MonstersFader_FadeInCompleted
            // continues the sequence once the fade finishes.
            EnableUserIteraction(false, true, false);
            SceneFader monstersFader = FaderHelper.GetSimpleFader(this.gameObject);
            monstersFader.FadeInCompleted += MonstersFader_FadeInCompleted;
            monstersFader.FadeIn(0.8f, 0.3f);

            SetCurrentMusic("game_battle4", false);
        }
        private void MonstersFader_FadeInCompleted()
        {
            EnableUserIteraction(false);
            // Fog is paused for the cutscene and resumed by ActivateMonstersWaves when the fight
            // begins.
            PauseFog();
            heroController.SetIdleCutscene(true);
            this.cutsceneMonsters.gameObject.SetActive(true);
            PlayCutScene(this.cutsceneMonsters);
        }
        private void ActivateMonstersWaves()
        {
            ResumeFog();
            // The count restarts at 1 on every call, so a reload during ClearArea1 begins again
            // from wave 1. The spawn code is MonsterSpawnPoint followed by the wave number.
            this.CurrentWave = 1;
            SpawnRegionsByCode(Zenvodor.XQuestARPG1.Common.XQConsts.GameCodes.MonsterSpawnPoint + this.CurrentWave.ToString(), true);
        }
        /// <summary>
        /// Each expiry advances the wave. Waves 2 to 4 spawn and restart the timer. When the count
        /// reaches 5 that wave spawns, the timer is hidden and the monster effects are switched
        /// off. Trace: starting from 1, four expiries give 2, 3, 4 and then 5, the last.
        /// </summary>
        private void ActiveTaskPanel_TimerExpired()
        {
            this.CurrentWave = this.CurrentWave + 1;
            if (this.CurrentWave < 5)
            {
                SpawnRegionsByCode(Zenvodor.XQuestARPG1.Common.XQConsts.GameCodes.MonsterSpawnPoint + this.CurrentWave.ToString(), true);
                LogHelper.LogDebug("Spawning wave: " + this.CurrentWave);
                activeTaskPanel.ResetTimer();
            }
            else
            {
                SpawnRegionsByCode(Zenvodor.XQuestARPG1.Common.XQConsts.GameCodes.MonsterSpawnPoint + this.CurrentWave.ToString(), true);
                LogHelper.LogDebug("Spawning wave: " + this.CurrentWave);
                activeTaskPanel.HideTimer();
                SetActive(MonstersEffects, false);
            }
        }
        /// <summary>
        /// The clear check runs only after the last wave (CurrentWave 5 or more) and only during
        /// Q4_02P task 7. It completes the task as AreaCleared once no enemy under WavesContainer
        /// is alive, so kills during earlier waves never end the task.
        /// </summary>
        protected override void EnemyKilled(EnemyController enemyController, CharBaseController attacker, bool isSpell)
        {
            base.EnemyKilled(enemyController, attacker, isSpell);
            if (this.CurrentWave >= 5)
            {
                if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskId == 7)
                {
                    bool enemiesAlive = HasEnemiesAlive(this.WavesContainer);
                    if (!enemiesAlive)
                    {
                        QuestTask_TaskCompleted(activeTaskController, Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
                    }
                }
            }
        }
        #endregion

        #region MiniBoss Methods
        /// <summary>
        /// Same fade-then-cutscene chain as the monsters sequence, with a 1-second fade and ambush
        /// music.
        /// </summary>
        private void StartMiniBossCutscene()
        {
            EnableUserIteraction(false, true, false);
            SceneFader miniBossFader = FaderHelper.GetSimpleFader(this.gameObject);
            miniBossFader.FadeInCompleted += MiniBossFader_FadeInCompleted;
            miniBossFader.FadeIn(1f, 1f);

            SetCurrentMusic("game_ambush_2", false);
        }
        private void MiniBossFader_FadeInCompleted()
        {
            ReviveAllyIfDead();
            EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            this.cutsceneMiniBoss.gameObject.SetActive(true);
            PlayCutScene(this.cutsceneMiniBoss);
        }
        /// <summary>
        /// Fired by the mini-boss trigger, in the same way as the monsters handler: control
        /// returns, the mini-boss regions spawn, and the cutscene is stopped and destroyed.
        /// </summary>
        private void CutSceneMiniBossTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            SpawnMiniBoss();
            Time.timeScale = 1;
            cutsceneMiniBoss.Stop();
            Destroy(cutsceneMiniBoss.gameObject);

        }

        /// <summary>
        /// Start also calls this when KillMiniBoss2 is already active, so a reload respawns the
        /// mini-boss without the cutscene.
        /// </summary>
        private void SpawnMiniBoss()
        {
            SpawnRegionsByCode("MINIBOSS", true);
            SetCurrentMusic("game_boss_battle2", true);
        }
        #endregion
        #region Boss Methods
        private void StartBossCutscene()
        {
            EnableUserIteraction(false, true, false);
            SceneFader bossFader = FaderHelper.GetSimpleFader(this.gameObject);
            bossFader.FadeInCompleted += BossFader_FadeInCompleted;
            bossFader.FadeIn(1f, 1f);

            SetCurrentMusic("game_boss_battle6", false);
        }
        private void BossFader_FadeInCompleted()
        {
            ReviveAllyIfDead();
            EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            this.cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(this.cutsceneBoss);
        }
        private void CutSceneBossTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            SpawnBoss();
            Time.timeScale = 1;
            cutsceneBoss.Stop();
            Destroy(cutsceneBoss.gameObject);
        }
        private void SpawnBoss()
        {
            SpawnRegionsByCode("BOSS", true);
            SetCurrentMusic("game_boss_battle6", true);
        }
        #endregion

        /// <summary>
        /// True removes enemies (the load path in Start); false kills them (the TaskCompleted
        /// path). In both cases the dark music follows.
        /// </summary>
        private void ClearEnemies(bool removeEnemies)
        {
            if (removeEnemies)
            {
                RemoveAllEnemies(true, true, false);
            }
            else
            {
                KillAllEnemies(true);
            }
            SetCurrentMusic("game_dark_2", false);
        }

        /// <summary>
        /// Clears all enemies and points the teleport at A4BASE. This restores the destination that
        /// InitQuestItems cleared, and it runs for ReturnFort2 and whenever Q4_02P is not active.
        /// </summary>
        private void ActivateFinalObjects()
        {
            RemoveAllEnemies(true, true, false);
            SetActive(gameTeleport.gameObject, true);
            gameTeleport.SetLocationId(Zenvodor.XQuestARPG1.Common.XQConsts.QuestLocations.A4BASE, false);
            SetCurrentMusic("game_dark_2", false);
        }
        #endregion
    }
}
