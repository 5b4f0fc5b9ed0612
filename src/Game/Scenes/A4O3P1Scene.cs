/*
 * Drives a boss-fight area of quest Q4_03P: it sets up three cutscenes with their end triggers,
 * rebuilds the scene from the active task in Start, and reacts to task completions. In Start, a
 * boss task spawns its enemies at once. A completion that leaves a boss task active first fades
 * in, then plays that boss's cutscene, and spawns only when the cutscene's trigger fires. Other
 * tasks clear enemies, move the save slot to a separate death location and reload, or point the
 * teleport at A4BASE. Start and TaskCompleted both call InitQuestItems first, which resets the
 * teleport before any branch changes its destination.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O3P1Scene : GameScene
    {
        /// <summary>
        /// Cutscenes played before each boss spawns. They are found by child name in Awake and stay
        /// inactive until their fade-in handler turns them on.
        /// </summary>
        private Cutscene cutsceneBoss;
        private Cutscene cutsceneMiniBoss1;
        private Cutscene cutsceneMiniBoss2;
        /// <summary>
        /// Triggers added at runtime in InitSceneItems. Their OnActivated event ends the matching
        /// cutscene and spawns its enemies.
        /// </summary>
        private GameCutSceneTrigger cutSceneBossTrigger;
        private GameCutSceneTrigger cutSceneMiniBoss1Trigger;
        private GameCutSceneTrigger cutSceneMiniBoss2Trigger;

        public A4O3P1Scene()
        {
        }

        public override string SceneLocationId
        {
            get
            {
                return "A4O3P1";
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

        public override void Awake()
        {
            base.Awake();
            this.InitSceneItems();
        }

        private void InitSceneItems()
        {
            // This runs from Awake, so the cutscenes and triggers are wired before Start or any
            // TaskCompleted callback can begin a sequence.
            this.cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
            this.cutsceneMiniBoss1 = gameObject.FindByName("CutsceneMiniBoss1").GetComponent<Cutscene>();
            this.cutsceneMiniBoss2 = gameObject.FindByName("CutsceneMiniBoss2").GetComponent<Cutscene>();
            this.cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            // Ids 2, 3 and 4 tag the boss, mini boss 1 and mini boss 2 triggers. None of the
            // handlers below reads the id it receives.
            this.cutSceneBossTrigger.Id = 2;
            this.cutSceneBossTrigger.OnActivated += this.CutSceneBossTrigger_OnActivated;
            // Every trigger and cutscene object starts inactive. The fade-in handlers later
            // activate only the cutscene objects.
            this.cutSceneBossTrigger.gameObject.SetActive(false);
            this.cutSceneMiniBoss1Trigger = gameObject.FindByName("CutsceneMiniBoss1CompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneMiniBoss1Trigger.Id = 3;
            this.cutSceneMiniBoss1Trigger.OnActivated += this.CutSceneMiniBoss1Trigger_OnActivated;
            this.cutSceneMiniBoss1Trigger.gameObject.SetActive(false);
            this.cutSceneMiniBoss2Trigger = gameObject.FindByName("CutsceneMiniBoss2CompleteTrigger").AddComponent<GameCutSceneTrigger>();
            this.cutSceneMiniBoss2Trigger.Id = 4;
            this.cutSceneMiniBoss2Trigger.OnActivated += this.CutSceneMiniBoss2Trigger_OnActivated;
            this.cutSceneMiniBoss2Trigger.gameObject.SetActive(false);
            this.cutsceneBoss.gameObject.SetActive(false);
            this.cutsceneMiniBoss1.gameObject.SetActive(false);
            this.cutsceneMiniBoss2.gameObject.SetActive(false);
        }

        public override void Start()
        {
            base.Start();
            this.InitQuestItems();
            // Start sets CutsceneDialogueTask and spawns a boss region directly, with no fade or
            // cutscene. TaskCompleted instead plays the cutscene first for the same task codes.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_03P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss31")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.SpawnMiniBoss1();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss32")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.SpawnMiniBoss2();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss33")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "InvestigateArea3")
                {
                    this.ClearEnemies(true);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 12)
                {
                    this.ActivateFinalObjects();
                }
                else
                {
                    this.SetCurrentMusic("game_dark_1", false);
                }
            }
            else
            {
                this.ActivateFinalObjects();
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            // ActiveTask is read after the base call, so the branches act on whichever task is
            // active once base.TaskCompleted returns. Unlike Start, this method does not check the
            // quest id.
            base.TaskCompleted(isQuestActivator);
            this.InitQuestItems();
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveTask.TaskCode == "KillBoss31")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.StartMiniBoss1Cutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "KillBoss32")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.StartMiniBoss2Cutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "KillBoss33")
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    this.StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "InvestigateArea3")
                {
                    this.ClearEnemies(false);
                }
                else if (XQContext.ActiveTask.TaskCode == "FaceDeath3")
                {
                    // Runs as a pausable coroutine, so the half-second wait in TransportToDeath
                    // does not hold up this callback.
                    this.StartPausableCoroutine(this.TransportToDeath());
                }
                else if (XQContext.ActiveTask.TaskCode == "ReturnFort3")
                {
                    this.ActivateFinalObjects();
                }
                else
                {
                    this.SetCurrentMusic("game_dark_1", false);
                }
            }
        }

        /// <summary>
        /// Shows the teleport and clears its destination. ActivateFinalObjects later overwrites the
        /// destination with A4BASE, so InitQuestItems must run first, as Start and TaskCompleted
        /// do.
        /// </summary>
        private void InitQuestItems()
        {
            this.SetActive(this.gameTeleport.gameObject, true);
            this.gameTeleport.SetLocationId(null, false);
        }

        /// <summary>
        /// Passing true removes enemies outright, which Start uses when the scene opens on
        /// InvestigateArea3. Passing false kills them, which TaskCompleted uses during play.
        /// </summary>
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
            this.SetCurrentMusic("game_dark_1", false);
        }

        private void ActivateFinalObjects()
        {
            this.RemoveAllEnemies(true, true, false);
            this.SetActive(this.gameTeleport.gameObject, true);
            this.gameTeleport.SetLocationId("A4BASE", false);
            this.SetCurrentMusic("game_dark_1", false);
        }

        /// <summary>
        /// Blocks input and waits half a second, then stores A4O3P1_DEATH as the slot's location
        /// before ReloadGameScene. WaitForSeconds runs on scaled time, so the wait stretches or
        /// shrinks with Time.timeScale.
        /// </summary>
        private IEnumerator TransportToDeath()
        {
            this.EnableUserIteraction(false, true, false);
            yield return new WaitForSeconds(0.5f);
            XQContext.Slot.LocationId = "A4O3P1_DEATH";
            this.ReloadGameScene();
        }

        /// <summary>
        /// First step of the mini boss 1 sequence: input is disabled and a one-second fade-in
        /// starts. The sequence continues in MiniBoss1Fader_FadeInCompleted. game_battle1 plays
        /// only until SpawnMiniBoss1 switches to game_boss_battle4.
        /// </summary>
        private void StartMiniBoss1Cutscene()
        {
            this.EnableUserIteraction(false, true, false);
            SceneFader simpleFader = FaderHelper.GetSimpleFader(gameObject);
            simpleFader.FadeInCompleted += this.MiniBoss1Fader_FadeInCompleted;
            simpleFader.FadeIn(1f, 1f);
            this.SetCurrentMusic("game_battle1", false);
        }

        /// <summary>
        /// Runs once the fade completes. It revives the ally and sets the hero's idle cutscene
        /// state, then activates the cutscene object that InitSceneItems left inactive and plays
        /// it.
        /// </summary>
        private void MiniBoss1Fader_FadeInCompleted()
        {
            this.ReviveAllyIfDead();
            this.EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            this.cutsceneMiniBoss1.gameObject.SetActive(true);
            this.PlayCutScene(this.cutsceneMiniBoss1);
        }

        /// <summary>
        /// Ends the sequence when the trigger fires. Input returns, MINIBOSS1 spawns,
        /// Time.timeScale is forced back to 1 whatever value playback left, and the cutscene is
        /// stopped and its object destroyed.
        /// </summary>
        private void CutSceneMiniBoss1Trigger_OnActivated(int id)
        {
            this.EnableUserIteraction(true);
            this.SpawnMiniBoss1();
            Time.timeScale = 1f;
            this.cutsceneMiniBoss1.Stop();
            MonoBehaviour.Destroy(this.cutsceneMiniBoss1.gameObject);
        }

        /// <summary>
        /// Both Start and the trigger handler call this, so either path ends with the same region
        /// spawned and the same music.
        /// </summary>
        private void SpawnMiniBoss1()
        {
            this.SpawnRegionsByCode("MINIBOSS1", true);
            this.SetCurrentMusic("game_boss_battle4", true);
        }

        /// <summary>
        /// Same fade-then-cutscene steps as mini boss 1, with its own fade handler. The lead-in
        /// track game_boss_battle1 matches the one SpawnMiniBoss2 sets, though it is passed false
        /// here and true there.
        /// </summary>
        private void StartMiniBoss2Cutscene()
        {
            this.EnableUserIteraction(false, true, false);
            SceneFader simpleFader = FaderHelper.GetSimpleFader(gameObject);
            simpleFader.FadeInCompleted += this.MiniBoss2Fader_FadeInCompleted;
            simpleFader.FadeIn(1f, 1f);
            this.SetCurrentMusic("game_boss_battle1", false);
        }

        private void MiniBoss2Fader_FadeInCompleted()
        {
            this.ReviveAllyIfDead();
            this.EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            this.cutsceneMiniBoss2.gameObject.SetActive(true);
            this.PlayCutScene(this.cutsceneMiniBoss2);
        }

        /// <summary>
        /// Mirrors the mini boss 1 handler: input, spawn, normal time scale, then the cutscene is
        /// stopped and destroyed.
        /// </summary>
        private void CutSceneMiniBoss2Trigger_OnActivated(int id)
        {
            this.EnableUserIteraction(true);
            this.SpawnMiniBoss2();
            Time.timeScale = 1f;
            this.cutsceneMiniBoss2.Stop();
            MonoBehaviour.Destroy(this.cutsceneMiniBoss2.gameObject);
        }

        private void SpawnMiniBoss2()
        {
            this.SpawnRegionsByCode("MINIBOSS2", true);
            this.SetCurrentMusic("game_boss_battle1", true);
        }

        /// <summary>
        /// game_ambush_2 plays through the fade and the cutscene. SpawnBoss replaces it with
        /// game_boss_battle5.
        /// </summary>
        private void StartBossCutscene()
        {
            this.EnableUserIteraction(false, true, false);
            SceneFader simpleFader = FaderHelper.GetSimpleFader(gameObject);
            simpleFader.FadeInCompleted += this.BossFader_FadeInCompleted;
            simpleFader.FadeIn(1f, 1f);
            this.SetCurrentMusic("game_ambush_2", false);
        }

        private void BossFader_FadeInCompleted()
        {
            this.ReviveAllyIfDead();
            this.EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            this.cutsceneBoss.gameObject.SetActive(true);
            this.PlayCutScene(this.cutsceneBoss);
        }

        /// <summary>
        /// Same order as the mini boss handlers. The BOSS region spawns before the cutscene is
        /// stopped and its object destroyed.
        /// </summary>
        private void CutSceneBossTrigger_OnActivated(int id)
        {
            this.EnableUserIteraction(true);
            this.SpawnBoss();
            Time.timeScale = 1f;
            this.cutsceneBoss.Stop();
            MonoBehaviour.Destroy(this.cutsceneBoss.gameObject);
        }

        private void SpawnBoss()
        {
            this.SpawnRegionsByCode("BOSS", true);
            this.SetCurrentMusic("game_boss_battle5", true);
        }
    }
}
