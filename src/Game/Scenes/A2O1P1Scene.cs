/*
 * Runs the lower dungeon level for Q2_01P. On entry it sets up the rescuable NPCs, the exit
 * teleport and the boss cutscene, then spawns the boss, opens the exit or plays ambient music
 * depending on the current task; outside Q2_01P the enemies are removed. When the task advances to
 * KillFinalGuardian, the screen fades in and the boss cutscene plays, and the trigger's
 * OnActivated then spawns the boss. When the task advances to ExitLowerLevel, the remaining
 * enemies are killed and the teleport is pointed at A2O1.
 */
using CinemaDirector;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Domain;
using UI = Zenvodor.XQuestARPG1.Engine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Подземелье - Бой возле шахт
	/// </summary>
	public class A2O1P1Scene : GameScene
    {
        public GameObject Task_4_NPCS;

        private Cutscene cutsceneBoss;
        private GameCutSceneTrigger cutSceneBossTrigger;

        public override string SceneLocationId
        {
            get
            {
                return "A2O1P1";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.5f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 45f;
            }
        }

        protected override float MaxCameraFarClipDistance
        {
            get
            {
                return 45f;
            }
        }

        protected override float CameraYAngle
        {
            get
            {
                return 50f;
            }
        }

        /// <summary>
        /// Entering with KillFinalGuardian already active spawns the boss directly and skips the
        /// cutscene; entering with ExitLowerLevel active removes enemies rather than killing them.
        /// </summary>
        public override void Start()
        {
            base.Start();

            InitQuestItems();

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_01P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillFinalGuardian")
                {
                    SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ExitLowerLevel")
                {
                    ActivateFinalObjects(true);
                }
                else
                {
                    SetCurrentMusic("game_dungeon_1", false);
                }
            }
            else
            {
                RemoveAllEnemies(false, false, true);
            }
        }

        private void SpawnBoss()
        {
            RemoveAllEnemies(true, false, false);

            SpawnRegionsByCode(null, true);

            SetCurrentMusic("game_boss_battle4", true);
        }

        private void InitQuestItems()
        {
            SetActive(Task_4_NPCS, false);
            // The NPCs appear only during the FreeMembers task, minus those already rescued.
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "FreeMembers")
            {
                SetActive(Task_4_NPCS, true);

                RemoveRescuablesAlreadyRescued();
            }

            SetActive(gameTeleport.gameObject, true);
            // The teleport is turned on with no destination; ActivateFinalObjects later sets A2O1.
            gameTeleport.SetLocationId(null, false);

            cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();

            // The trigger component is added at run time with id 2, and its object and the
            // cutscene stay hidden until the boss cutscene is played.
            cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutSceneBossTrigger.Id = 2;
            cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;

            cutSceneBossTrigger.gameObject.SetActive(false);

            cutsceneBoss.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ends the boss cutscene: input is restored, the boss regions are spawned, the time scale
        /// is reset to 1, and the cutscene is stopped and its object destroyed, so it cannot play
        /// again in this scene instance.
        /// </summary>
        private void CutSceneBossTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);

            SpawnBoss();

            Time.timeScale = 1;
            cutsceneBoss.Stop();
            Object.Destroy(cutsceneBoss.gameObject);
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // The task checked here is the one active after the base call, so this reacts to the
            // task just begun.
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveTask.TaskCode == "KillFinalGuardian")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

                    StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "ExitLowerLevel")
                {
                    ActivateFinalObjects(false);
                }
            }
        }

        private void StartBossCutscene()
        {
            EnableUserIteraction(false, true, false);

            SceneFader bossFader = UI.FaderHelper.GetSimpleFader(gameObject);
            bossFader.FadeInCompleted += BossFader_FadeInCompleted;
            bossFader.FadeIn(1f, 1f);

            SetCurrentMusic("game_ambush_1", false);
        }

        private void BossFader_FadeInCompleted()
        {
            EnableUserIteraction(false);

            // Enemies are removed before the cutscene plays; SpawnBoss removes them again when the
            // trigger fires.
            RemoveAllEnemies(true, false, false);

            cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(cutsceneBoss);
        }

        /// <summary>
        /// removeEnemies is true when the scene is entered at the exit task and false when that
        /// task is reached during play, in which case enemies are killed through KillAllEnemies
        /// instead.
        /// </summary>
        private void ActivateFinalObjects(bool removeEnemies)
        {
            if (removeEnemies)
            {
                RemoveAllEnemies(true, true, false);
            }
            else
            {
                KillAllEnemies(true);
            }

            gameTeleport.SetLocationId("A2O1", false);
            SetCurrentMusic("game_dungeon_1", false);
        }
	}
}
