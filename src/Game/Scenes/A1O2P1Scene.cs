/*
 * Runs the quest flow for location A1O2P1. On load it picks a state from the active task code: the
 * boss fight, the exit state with the teleport, or plain dark music. When a task completes, it
 * plays a fade followed by a Cutscene. A fader callback starts each cutscene, and a
 * GameCutSceneTrigger added at runtime ends it; the trigger's handler restores interaction and
 * time scale, applies the boss or exit state and destroys the cutscene object. InitQuestItems must
 * run before any of this, because it fills the cutscene and trigger fields and hides the teleport
 * that ActivateFinalObjects later shows.
 */
using CinemaDirector;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O2P1Scene : GameScene
    {
        /// <summary>
        /// Found by object name in InitQuestItems and kept inactive until their fader finishes;
        /// each is destroyed by its trigger handler, so the field is only usable until that handler
        /// runs.
        /// </summary>
        private Cutscene cutsceneBoss;
        private Cutscene cutsceneFinal;

        /// <summary>
        /// Trigger components are added at runtime to the two completion objects, and those objects
        /// start inactive; nothing in this class re-enables them.
        /// </summary>
        private XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneBossTrigger;
        private XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneFinalTrigger;

        public override string SceneLocationId { get { return "A1O2P1"; } }

        protected override float HeroAgentStepOffset { get { return 0.25f; } }
        protected override float HeroAgentSlopeLimit { get { return 30; } }
        protected override bool HeroLightEnabled { get { return true; } }

        public override void Start()
        {
            base.Start();

            // Runs before the task checks below because it hides the teleport and fills the fields
            // that SpawnBoss and ActivateFinalObjects rely on; run afterwards, it would hide the
            // teleport that the ExitGrave branch had just shown.
            InitQuestItems();

            // Check quest task
            if (XQuestARPG1.Common.XQContext.ActiveTask != null && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "KillGuardian")
            {
                SpawnBoss();
            }
            else if (XQuestARPG1.Common.XQContext.ActiveTask != null && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "ExitGrave")
            {
                ActivateFinalObjects();
            }
            else
            {
                SetCurrentMusic("game_dark_1");
            }

            CheckQuest();
        }

        private void CheckQuest()
        {
            // Completes task 3 of quest Q1_04S as AreaCleared as soon as the scene starts with
            // that task active, passing false for isQuestActivator.
            if (activeTaskController != null && activeTaskController.QuestId == "Q1_04S" && activeTaskController.TaskId == 3)
            {
                QuestTask_TaskCompleted(activeTaskController, XQuestARPG1.Common.XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
            }
        }

        private void SpawnBoss()
        {
            // Clears existing enemies first, then spawns regions with a null code argument; used
            // both when the scene loads during KillGuardian and when the boss cutscene ends.
            RemoveAllEnemies(true, false, false);
            SpawnRegionsByCode(null, true);
            SetCurrentMusic("game_boss_battle2", true);
        }

        private void InitQuestItems()
        {
            SetActive(gameTeleport.gameObject, false);
            cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
            cutsceneFinal = gameObject.FindByName("CutsceneFinal").GetComponent<Cutscene>();

            cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneBossTrigger.Id = 2;
            cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
            cutSceneBossTrigger.gameObject.SetActive(false);

            cutSceneFinalTrigger = gameObject.FindByName("CutsceneFinalCompleteTrigger").AddComponent<XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneFinalTrigger.Id = 3;
            cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
            cutSceneFinalTrigger.gameObject.SetActive(false);

            cutsceneBoss.gameObject.SetActive(false);
            cutsceneFinal.gameObject.SetActive(false);
        }

        private void CutSceneFinalTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            ActivateFinalObjects();
            // ActivateFinalObjects has already set this track; the call is repeated here with true
            // as the second argument.
            SetCurrentMusic("game_dark_1", true);

            // Resets the time scale to 1 before gameplay resumes, whatever value it held during
            // the cutscene.
            Time.timeScale = 1;

            // Stop comes before Destroy so playback ends before the object is removed;
            // cutsceneFinal refers to a destroyed object afterwards.
            cutsceneFinal.Stop();
            GameObject.Destroy(cutsceneFinal.gameObject);
        }

        private void CutSceneBossTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            SpawnBoss();

            Time.timeScale = 1;

            cutsceneBoss.Stop();
            GameObject.Destroy(cutsceneBoss.gameObject);
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // Checked after base.TaskCompleted, so ActiveTask is the task as the base leaves it;
            // reaching KillGuardian or ExitGrave this way plays a cutscene first, while loading
            // the scene with either task already active skips it in Start. The task is stored as
            // CutsceneDialogueTask before the cutscene starts.
            if (XQuestARPG1.Common.XQContext.ActiveTask != null)
            {
                if (XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "KillGuardian")
                {
                    XQuestARPG1.Common.XQContext.CutsceneDialogueTask = XQuestARPG1.Common.XQContext.ActiveTask;
                    StartBossCutscene();
                }
                else if (XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "ExitGrave")
                {
                    XQuestARPG1.Common.XQContext.CutsceneDialogueTask = XQuestARPG1.Common.XQContext.ActiveTask;
                    StartFinalCutscene();
                }
            }
        }

        private void StartBossCutscene()
        {
            // Start boss cutscene
            EnableUserIteraction(false, true, false);

            var fader = XQuestARPG1.Engine.UI.FaderHelper.GetSimpleFader(gameObject);
            // The handler is subscribed before FadeIn is called so it is in place when the fade
            // finishes; BossFader_FadeInCompleted then shows and plays the cutscene.
            fader.FadeInCompleted += BossFader_FadeInCompleted;
            fader.FadeIn(1f, 1f);
            SetCurrentMusic("game_boss_battle3", false);
        }

        private void BossFader_FadeInCompleted()
        {
            ReviveAllyIfDead();
            EnableUserIteraction(false);
            // Enemies are removed and the hero is put into its cutscene idle before the cutscene
            // object is activated and played.
            RemoveAllEnemies(true, false, false);

            heroController.SetIdleCutscene(true);
            
            cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(cutsceneBoss);
        }

        private void StartFinalCutscene()
        {
            // Start final cutscene
            EnableUserIteraction(false, true, false);

            var fader = XQuestARPG1.Engine.UI.FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += FinalFader_FadeInCompleted;
            fader.FadeIn(0.8f, 0.3f);
            SetCurrentMusic("game_ambush_1", false);
        }

        private void FinalFader_FadeInCompleted()
        {
            ReviveAllyIfDead();
            EnableUserIteraction(false);
            // Unlike the boss path, passes true as the second RemoveAllEnemies argument, matching
            // ActivateFinalObjects.
            RemoveAllEnemies(true, true, false);

            heroController.SetIdleCutscene(true);

            cutsceneFinal.gameObject.SetActive(true);
            PlayCutScene(cutsceneFinal);
        }

        private void ActivateFinalObjects()
        {
            // Runs from Start on ExitGrave and from the final cutscene's end handler; it shows the
            // teleport that InitQuestItems hid and points it at A1BASE.
            RemoveAllEnemies(true, true, false);

            SetActive(gameTeleport.gameObject, true);
            gameTeleport.SetLocationId("A1BASE", false);

            SetCurrentMusic("game_dark_1");
        }
    }
}
