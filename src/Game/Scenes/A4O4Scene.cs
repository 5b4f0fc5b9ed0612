/*
 * Runs one outdoor quest location. It shows NPC and ally groups according to progress in quest
 * Q4_04P, plays a cutscene when the ReachBoss41 task becomes active, and then spawns the final
 * enemy wave. Awake finds the cutscene and attaches a completion trigger, and both stay inactive
 * until needed. Start and TaskCompleted both refresh the groups through InitQuestItems. The boss
 * path runs StartCutscene1, then the fade handler, then the trigger handler, then
 * SpawnFinalEnemies. Start skips the cutscene and spawns the final wave directly when the scene is
 * loaded while a boss task is already active.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;
using System.Collections;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O4Scene : GameScene
    {
        /// <summary>
        /// Inactive from Awake until the fade-in completes. The trigger handler stops and destroys
        /// it, so it plays at most once per scene instance.
        /// </summary>
        Cutscene cutscene1;
        /// <summary>
        /// Added to its scene object at runtime. Its OnActivated event hands control back to this
        /// scene once the cutscene has played.
        /// </summary>
        GameCutSceneTrigger cutScene1Trigger;
        public GameObject npcsPart1;
        public GameObject allies1;
        /// <summary>
        /// Passed to InitQuestAllies as the targets for the allies1 group.
        /// </summary>
        public GameObject[] allies1Target;
        /// <summary>
        /// Makes CheckAllies build allies1 only once. It is set when the allies are created and
        /// cleared in TaskCompleted when the active task id is 4.
        /// </summary>
        private bool alliesGenerated1 = false;

        public override string SceneLocationId
        {
            get { return "A4O4"; }
        }

        protected override float HeroAgentStepOffset
        {
            get { return 0.4f; }
        }

        protected override float HeroAgentSlopeLimit
        {
            get { return 35f; }
        }
		
		public override void Awake()
        {
            base.Awake();
            InitSceneItems();
        }

        private void InitSceneItems()
        {
			cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
            cutScene1Trigger = gameObject.FindByName("Cutscene1CompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutScene1Trigger.Id = 2;
            cutScene1Trigger.OnActivated += CutScene1Trigger_OnActivated;
            // Both objects start inactive so that neither the cutscene nor its trigger can run
            // before StartCutscene1 is called.
            cutScene1Trigger.gameObject.SetActive(false);
            cutscene1.gameObject.SetActive(false); 
        }

        public override void Start()
        {
            base.Start();
            InitQuestItems();
            // Covers loading straight into the boss stage. If either boss task is active, the
            // cutscene is skipped and the final enemies spawn at once; every other case gets the
            // tension track.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
            {
                if (XQContext.ActiveTask != null && (XQContext.ActiveTask.TaskCode == "ReachBoss41" || XQContext.ActiveTask.TaskCode == "KillBoss41"))
                {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    SpawnFinalEnemies();
                }
                else
                {
                    SetCurrentMusic("game_outdoor_tension1");
                }
            }
            else
            {
                SetCurrentMusic("game_outdoor_tension1");
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {			
            base.TaskCompleted(isQuestActivator);
            // Restores normal speed in case a cutscene or effect left the time scale altered.
            Time.timeScale = 1f;

            // Reads ActiveTask after base.TaskCompleted has run, so it checks the task now
            // current.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskId == 4)
            {
                alliesGenerated1 = false;
            }

            // Re-applies NPC and ally visibility for the task that is now active.
            InitQuestItems();

            // Unlike Start, a ReachBoss41 task reached during play goes through the cutscene
            // rather than spawning the enemies directly.
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ReachBoss41")
            {
                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                StartCutscene1();
            }
        }

        private void InitQuestItems()
        {
            // Hidden first, then shown only for task ids above 3. For example, task 4 shows the
            // group and task 3 leaves it hidden.
            SetActive(npcsPart1, false);

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 3)
            {
                SetActive(npcsPart1, true);
            }

            CheckAllies();
        }

        private IEnumerator CheckAlliesDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            CheckAllies();
        }

        private void CheckAllies()
        {
            // Once the allies have been generated, this method leaves allies1 untouched. Before
            // that, it hides the group and spawns it only while task id 3 is active.
            if (!alliesGenerated1)
            {
                SetActive(allies1, false);

                if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId == 3)
                {
                    InitQuestAllies(allies1, null, allies1Target);
                    alliesGenerated1 = true;
                }
            }
        }

        private void StartCutscene1()
        {
            // Input is turned off before the fade so the player cannot act during the transition.
            EnableUserIteraction(false, true, false);
            SceneFader cutscene1Fader = FaderHelper.GetSimpleFader(gameObject);
            // The rest of the cutscene setup waits for this event, so the enemy changes happen
            // behind the faded screen.
            cutscene1Fader.FadeInCompleted += Cutscene1Fader_FadeInCompleted;
            cutscene1Fader.FadeIn();
            SetCurrentMusic("game_boss_battle6");
        }

        private void Cutscene1Fader_FadeInCompleted()
        {
            // Clears the area and spawns the FINAL1 regions before the cutscene plays, with fog
            // paused and the hero held idle for its length.
            ReviveAllyIfDead();
            RemoveAllEnemies(true);
            SpawnRegionsByCode("FINAL1");
            PauseFog();
            EnableUserIteraction(false);
            heroController.SetIdleCutscene(true);
            cutscene1.gameObject.SetActive(true);
            PlayCutScene(cutscene1);
        }

        private void CutScene1Trigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            SpawnFinalEnemies();
            ResumeFog();
            Time.timeScale = 1f;
            // Stopped and destroyed so that it cannot be replayed or trigger again.
            cutscene1.Stop();
            Destroy(cutscene1.gameObject);
        }

        private void SpawnFinalEnemies()
        {
            // Clears every enemy first, including the FINAL1 regions spawned for the cutscene, so
            // they are spawned once more rather than added twice.
            RemoveAllEnemies(true);
            SpawnRegionsByCode("FINAL1");
            SpawnRegionsByCode("FINAL_BOSS");
            SetCurrentMusic("game_boss_battle8", true);
        }
    }
}
