/*
 * A scene that runs the boss sequence of quest "Q2_08P": a ghost fight, a fade into a cutscene, a
 * dragon fight, then a delayed fade into a closing cutscene. InitQuestItems must run first, since
 * it finds both cutscenes, attaches trigger components whose handlers end each cutscene, and hides
 * them all. Task completions choose the next step by task code. Each fader's completion event
 * clears enemies and plays a cutscene. Each trigger handler restores interaction and destroys its
 * cutscene, and the first one also spawns the dragon. Start spawns the matching boss directly when
 * the scene is entered on a fight task.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Engine.UI;

using CinemaDirector;
using Zenvodor.XQuestARPG1.Items.Game;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A2O3P1Scene : GameScene
    {
        private CinemaDirector.Cutscene cutsceneGhostToDragon;
        private CinemaDirector.Cutscene cutsceneDragonKilled;

        private GameCutSceneTrigger cutsceneGhostToDragonTrigger;
        private GameCutSceneTrigger cutsceneDragonKilledTrigger;

        public override string SceneLocationId
        {
            get
            {
                return "A2O3P1";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.45f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 45.0f;
            }
        }

        protected override float HeroLightIntensity
        {
            get
            {
                return 6f;
            }
        }

        protected override float HeroLightRange
        {
            get
            {
                return 7f;
            }
        }

        protected override float HeroLightY
        {
            get
            {
                return 5f;
            }
        }

        public override void Start()
        {
            base.Start();
            // InitQuestItems runs before the task check, so the cutscene fields are set up even
            // when a boss spawns at once.
            InitQuestItems();

            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillGhost")
            {
                SpawnBossGhost();
            }
            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillDragon")
            {
                SpawnBossDragon();
            }
            else
            {
                SetCurrentMusic("game_dark_4", false);
            }
        }

        private void SpawnBossGhost()
        {
            // Both spawn methods clear enemies the same way and differ only in region code: "1"
            // for the ghost and "2" for the dragon.
            RemoveAllEnemies(true, false, false);
            SpawnRegionsByCode("1", true);

            SetCurrentMusic("game_boss_battle4", true);
        }

        private void SpawnBossDragon()
        {
            RemoveAllEnemies(true, false, false);
            SpawnRegionsByCode("2", true);

            SetCurrentMusic("game_boss_battle4", true);
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // This runs after the base completion, so the codes read here belong to the task now
            // active. Reaching "KillDragon" here goes through the ghost-to-dragon cutscene,
            // whereas Start spawns the dragon without it.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveQuest.QuestId == "Q2_08P"
                    && XQContext.ActiveTask.TaskCode == "KillGhost")
                {
                    SpawnBossGhost();
                }
                else if (XQContext.ActiveQuest.QuestId == "Q2_08P"
                    && XQContext.ActiveTask.TaskCode == "KillDragon")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

                    StartCutsceneGhostToDragon();
                }
                else if (XQContext.ActiveQuest.QuestId == "Q2_08P"
                    && XQContext.ActiveTask.TaskCode == "LeaveFort")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

                    // The ending runs as a pausable coroutine because it waits before fading.
                    StartPausableCoroutine(StartCutSceneDragonKilled());
                }
            }
        }

        private void InitQuestItems()
        {
            // The objects are looked up by these exact names. Trigger ids 2 and 3 are passed back
            // to the handlers, which do not use them.
            cutsceneGhostToDragon = UnityExtensions.FindByName(gameObject, "CutsceneGhostToDragon").GetComponent<CinemaDirector.Cutscene>();
            cutsceneDragonKilled = UnityExtensions.FindByName(gameObject, "CutsceneDragonKilled").GetComponent<CinemaDirector.Cutscene>();

            cutsceneGhostToDragonTrigger = UnityExtensions.FindByName(gameObject, "cutsceneGhostToDragonCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutsceneGhostToDragonTrigger.Id = 2;
            cutsceneGhostToDragonTrigger.OnActivated += cutsceneGhostToDragonTrigger_OnActivated;
            // Each trigger object and each cutscene starts inactive; the fader callbacks activate
            // a cutscene just before playing it.
            cutsceneGhostToDragonTrigger.gameObject.SetActive(false);

            cutsceneDragonKilledTrigger = UnityExtensions.FindByName(gameObject, "cutsceneDragonKilledCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutsceneDragonKilledTrigger.Id = 3;
            cutsceneDragonKilledTrigger.OnActivated += cutsceneDragonKilledTrigger_OnActivated;
            cutsceneDragonKilledTrigger.gameObject.SetActive(false);

            cutsceneGhostToDragon.gameObject.SetActive(false);
            cutsceneDragonKilled.gameObject.SetActive(false);
        }

        void cutsceneGhostToDragonTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);

            // The dragon spawns only here, once the ghost-to-dragon cutscene's trigger fires, not
            // when the task changes.
            SpawnBossDragon();

            //just in case
            Time.timeScale = 1.0f;
            // The cutscene is stopped before its object is destroyed, so it cannot play again in
            // this scene instance.
            cutsceneGhostToDragon.Stop();
            Destroy(cutsceneGhostToDragon.gameObject);
        }

        void cutsceneDragonKilledTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);

            //just in case
            Time.timeScale = 1.0f;
            cutsceneDragonKilled.Stop();
            Destroy(cutsceneDragonKilled.gameObject);
        }

        private void StartCutsceneGhostToDragon()
        {
            // Interaction is turned off before the fade starts, and the fader's completion event
            // continues the sequence in BossFader_FadeInCompleted.
            EnableUserIteraction(false, true, false);

            SceneFader introFader = Engine.UI.FaderHelper.GetSimpleFader(this.gameObject);
            introFader.FadeInCompleted += BossFader_FadeInCompleted;
            introFader.FadeIn(1.0f, 1.0f);

            SetCurrentMusic("game_boss_battle5", false);
        }

        void BossFader_FadeInCompleted()
        {
            // A dead ally is revived, and the ghost's region "1" enemies are removed, before the
            // cutscene is shown.
            ReviveAllyIfDead();

            EnableUserIteraction(false);
            RemoveAllEnemies(true, false, false);
            RemoveEnemiesByRegionCode("1");

            //drop: reset idle animation
            heroController.SetIdleCutscene(true);
            cutsceneGhostToDragon.gameObject.SetActive(true);
            PlayCutScene(cutsceneGhostToDragon);
        }

        IEnumerator StartCutSceneDragonKilled()
        {
            EnableUserIteraction(false, true, false);

            // Waits three seconds of scaled game time before fading, so the ending starts after a
            // short pause.
            yield return new WaitForSeconds(3.0f);

            SceneFader finalFader = Engine.UI.FaderHelper.GetSimpleFader(this.gameObject);
            finalFader.FadeInCompleted += FinalFader_FadeInCompleted;
            finalFader.FadeIn(1.0f, 0.6f);

            SetCurrentMusic("game_dark_4", false);
        }

        void FinalFader_FadeInCompleted()
        {
            EnableUserIteraction(false);

            RemoveAllEnemies(true, true, false);//also remove rest

            //drop: reset idle animation
            heroController.SetIdleCutscene(true);
            cutsceneDragonKilled.gameObject.SetActive(true);
            PlayCutScene(cutsceneDragonKilled);
        }


    }
}
