/*
 * Runs a two-phase boss fight in quest Q4_04P. In phase A the cult leader spawns invincible from
 * region BOSS1 with fog paused. That phase ends when the task panel's timer expires, which
 * completes KillBoss43A as AreaCleared. A cutscene then leads into phase B, which removes BOSS1
 * and spawns BOSS2 as a normal fight. When Start finds a phase task active it goes straight to
 * that phase without cutscenes; outside the quest it only removes enemies and sets music.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O4P1_1Scene : GameScene
    {
        /// <summary>
        /// Boss cutscene for phase A and Cenon cutscene for phase B. Each has a trigger added at
        /// runtime that ends it and spawns the next fight.
        /// </summary>
        private Cutscene cutsceneBoss;
        private GameCutSceneTrigger cutSceneBossTrigger;
        private Cutscene cutsceneCenon;
        private GameCutSceneTrigger cutSceneCenonTrigger;

        public A4O4P1_1Scene()
        {
        }

        public override string SceneLocationId
        {
            get
            {
                return "A4O4P1_1";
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

        public override void Awake()
        {
            base.Awake();
            this.InitSceneItems();
        }

        private void InitSceneItems()
        {
            // Subscribed in Awake, before Start or any phase begins, so the timer handler is in
            // place for phase A.
            this.activeTaskPanel.TimerExpired += this.ActiveTaskPanel_TimerExpired;
            this.cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
            this.cutsceneCenon = gameObject.FindByName("CutsceneCenon").GetComponent<Cutscene>();
            this.cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneBossTrigger.Id = 2;
            this.cutSceneBossTrigger.OnActivated += this.CutSceneBossTrigger_OnActivated;
            this.cutSceneBossTrigger.gameObject.SetActive(false);
            this.cutSceneCenonTrigger = gameObject.FindByName("CutsceneCenonCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneCenonTrigger.Id = 3;
            this.cutSceneCenonTrigger.OnActivated += this.CutSceneCenonTrigger_OnActivated;
            this.cutSceneCenonTrigger.gameObject.SetActive(false);
            this.cutsceneBoss.gameObject.SetActive(false);
            this.cutsceneCenon.gameObject.SetActive(false);
        }

        public override void Start()
        {
            base.Start();
            this.InitQuestItems();
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss43A")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.SpawnBoss(true);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss43B")
                {
                    // Calls the Cenon handler directly with id 0. Because KillBoss43B is active,
                    // it completes that task, spawns BOSS2 and destroys the cutscene that never
                    // played.
                    this.CutSceneCenonTrigger_OnActivated(0);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss43C")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.SpawnBoss(false);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "GoNextLevel2B")
                {
                    this.ClearEnemies(true);
                }
                else
                {
                    this.SetCurrentMusic("game_tension_prepare_battle", false);
                }
            }
            else
            {
                this.ActivateFinalObjects();
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            this.InitQuestItems();
            // There is no KillBoss43C branch here, because phase B is spawned by the Cenon trigger
            // handler rather than by this callback.
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveTask.TaskCode == "KillBoss43A")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "KillBoss43B")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.StartCenonCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "GoNextLevel2B")
                {
                    this.ClearEnemies(false);
                }
            }
        }

        private void InitQuestItems()
        {
        }

        /// <summary>
        /// Only phase A ends on the timer. If the timer expires during any other task, nothing
        /// happens.
        /// </summary>
        private void ActiveTaskPanel_TimerExpired()
        {
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "KillBoss43A")
            {
                this.QuestTask_TaskCompleted(this.activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
            }
        }

        private void ClearEnemies(bool removeEnemies)
        {
            if (removeEnemies)
            {
                this.RemoveAllEnemies(true, true, false);
            }
            else
            {
                this.KillAllEnemies(true);
            }
            this.SetCurrentMusic("game_tension_prepare_battle", false);
        }

        private void ActivateFinalObjects()
        {
            this.RemoveAllEnemies(true, true, false);
            this.SetCurrentMusic("game_tension_prepare_battle", false);
        }

        private void StartBossCutscene()
        {
            this.EnableUserIteraction(false, true, false);
            SceneFader simpleFader = FaderHelper.GetSimpleFader(gameObject);
            simpleFader.FadeInCompleted += this.BossFader_FadeInCompleted;
            simpleFader.FadeIn(1f, 1f);
            this.SetCurrentMusic("game_ambush_2", false);
        }

        /// <summary>
        /// Clears enemies and pauses the fog before the cutscene plays, with the hero set to its
        /// idle cutscene state.
        /// </summary>
        private void BossFader_FadeInCompleted()
        {
            this.ReviveAllyIfDead();
            this.RemoveAllEnemies(true, false, false);
            this.EnableUserIteraction(false);
            this.PauseFog();
            heroController.SetIdleCutscene(true);
            this.cutsceneBoss.gameObject.SetActive(true);
            this.PlayCutScene(this.cutsceneBoss);
        }

        /// <summary>
        /// Trace: ResumeFog runs first, then SpawnBoss(true) calls PauseFog again. The fog
        /// therefore stays paused through phase A.
        /// </summary>
        private void CutSceneBossTrigger_OnActivated(int id)
        {
            this.EnableUserIteraction(true);
            this.ResumeFog();
            this.SpawnBoss(true);
            Time.timeScale = 1f;
            this.cutsceneBoss.Stop();
            MonoBehaviour.Destroy(this.cutsceneBoss.gameObject);
        }

        private void StartCenonCutscene()
        {
            this.EnableUserIteraction(false, true, false);
            SceneFader simpleFader = FaderHelper.GetSimpleFader(gameObject);
            simpleFader.FadeInCompleted += this.CenonFader_FadeInCompleted;
            simpleFader.FadeIn(1f, 1f);
            this.SetCurrentMusic("game_battle2", false);
        }

        private void CenonFader_FadeInCompleted()
        {
            this.ReviveAllyIfDead();
            // Also removes region BOSS1, so the invincible leader from phase A is gone before the
            // Cenon cutscene plays.
            this.RemoveAllEnemies(true, false, false);
            this.RemoveEnemiesByRegionCode("BOSS1");
            this.EnableUserIteraction(false);
            this.PauseFog();
            heroController.SetIdleCutscene(true);
            this.cutsceneCenon.gameObject.SetActive(true);
            this.PlayCutScene(this.cutsceneCenon);
        }

        private void CutSceneCenonTrigger_OnActivated(int id)
        {
            this.EnableUserIteraction(true);
            // The task check means this handler completes KillBoss43B both after the cutscene and
            // when Start calls it. With any other task it only spawns phase B.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "KillBoss43B")
            {
                this.QuestTask_TaskCompleted(this.activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
            }
            // SpawnBoss(false) does not pause the fog, so the ResumeFog that follows leaves the
            // fog running for phase B.
            this.SpawnBoss(false);
            this.ResumeFog();
            Time.timeScale = 1f;
            this.cutsceneCenon.Stop();
            MonoBehaviour.Destroy(this.cutsceneCenon.gameObject);
        }

        /// <summary>
        /// invincible selects the phase. true spawns BOSS1 and makes the leader invincible; false
        /// spawns BOSS2 and removes BOSS1's enemies.
        /// </summary>
        private void SpawnBoss(bool invincible)
        {
            if (invincible)
            {
                this.SpawnRegionsByCode("BOSS1", true);
            }
            else
            {
                this.SpawnRegionsByCode("BOSS2", true);
            }
            if (invincible)
            {
                // Takes the first BossCultleaderController among this scene object's children. It
                // relies on the BOSS1 spawn having placed one there.
                BossCultleaderController cultleaderController = this.gameObject.GetComponentInChildren<BossCultleaderController>();
                cultleaderController.SetInvincible(true);
                this.PauseFog();
            }
            else
            {
                this.RemoveEnemiesByRegionCode("BOSS1");
            }
            // Both phases end the same way: RemoveAllEnemies(true, false, false), the same call
            // the fade handlers use, then the boss battle track.
            this.RemoveAllEnemies(true, false, false);
            this.SetCurrentMusic("game_boss_battle7", true);
        }
    }
}
