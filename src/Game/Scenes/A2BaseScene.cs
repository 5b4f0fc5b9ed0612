/*
 * Runs the Act 2 base location. It chooses which magic walls, side-quest givers, NPCs, allies and
 * cutscenes are present from the active quest and task, and it completes tasks that end simply by
 * arriving here. Awake begins the first primary quest if none is active and caches scene objects
 * by name. Start then lays out the scene and checks those arrival tasks. Start and TaskCompleted
 * both go through CheckActiveWallsAndQuests and InitSceneObjects, so the layout is rebuilt each
 * time a task advances. The intro and cutscenes 2 and 3 are started by coroutines that block
 * input, fade the screen and then play the cutscene.
 */
using System.Collections;
using System.Collections.Generic;
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Domain.Quests;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain;
using UI = Zenvodor.XQuestARPG1.Engine.UI;


namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Каэр Морхен
	/// </summary>
	public class A2BaseScene : GameScene
    {
        /// <summary>
        /// Turned on when the intro ends, just before cutscene 1 plays.
        /// </summary>
        private Camera startCamera;
        /// <summary>
        /// Cached in InitSceneItems; DisableCutscenes keeps these objects hidden until a fade-in
        /// handler turns one on.
        /// </summary>
        private Cutscene cutscene1;
        private Cutscene cutscene2;
        private Cutscene cutscene3;

        /// <summary>
        /// Barriers whose visibility CheckActiveWallsAndQuests resets to a default and then changes
        /// by quest sequence and task; 1A is the only one hidden by default.
        /// </summary>
        private GameObject magicWall1;
        private GameObject magicWall1A;
        private GameObject magicWall2;
        private GameObject magicWall3;
        private GameObject magicWall3A;

        /// <summary>
        /// Public, so assigned from outside this class; InitAllies hides allies1, and CheckNPCs
        /// shows the baron objects only during Q2_08P.
        /// </summary>
        public GameObject allies1;
        public GameObject npcsBaron;
        public GameObject npcBaronDaughter;

        private GameObject intro1Canvas;
        private Text intro1Text1;

        /// <summary>
        /// Stops InitAllies from building the quest allies more than once for this scene instance,
        /// even though InitSceneObjects runs on every task completion.
        /// </summary>
        private bool alliesGenerated = false;

        public override string SceneLocationId
        {
            get
            {
                return "A2BASE";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.40f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 50f;
            }
        }

        public override bool IsActionsDisabledInScene
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// InitQuest runs in Awake, so a player who arrives with no active quest is begun on Q2_01P
        /// before Start reads ActiveQuest.QuestId without a null check.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            InitQuest();
            InitSceneItems();
        }

        /// <summary>
        /// The layout is set first so that CheckCompleteQuests, which may call TaskCompleted, works
        /// on a scene that is already set up; TaskCompleted then lays it out again for the new
        /// task.
        /// </summary>
        public override void Start()
        {
            base.Start();

            InitQuestItems();

            CheckCompleteQuests();
        }

        private void InitQuest()
        {
            if (XQContext.ActiveQuest == null) XQContext.BeginPrimaryQuest("Q2_01P");
        }

        /// <summary>
        /// Each lookup is by a fixed child name and is followed directly by GetComponent or
        /// FindByName, so the scene is expected to contain every named object.
        /// </summary>
        private void InitSceneItems()
        {
            cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
            cutscene2 = gameObject.FindByName("Cutscene2").GetComponent<Cutscene>();
            cutscene3 = gameObject.FindByName("Cutscene3").GetComponent<Cutscene>();

            startCamera = gameObject.FindByName("StartCamera").GetComponent<Camera>();

            magicWall1 = gameObject.FindByName("MagicWall1");
            magicWall1A = gameObject.FindByName("MagicWall1A");
            magicWall2 = gameObject.FindByName("MagicWall2");
            magicWall3 = gameObject.FindByName("MagicWall3");
            magicWall3A = gameObject.FindByName("MagicWall3A");

            intro1Canvas = gameObject.FindByName("Canvas_Intro");
            intro1Text1 = intro1Canvas.FindByName("Text1").GetComponent<Text>();
        }

        /// <summary>
        /// Walls and scene objects are set before the intro is decided, so the cutscenes are
        /// already hidden when a cutscene coroutine later turns one back on.
        /// </summary>
        private void InitQuestItems()
        {
            CheckActiveWallsAndQuests();

            InitSceneObjects();

            // Only a fresh start of Q2_01P (task 0) shows the intro text and blocks input; any
            // other state opens the scene directly with the town music.
            if (XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId == 0)
            {
                intro1Canvas.SetActive(true);

                EnableUserIteraction(false);

                StartCoroutine(FadeOutIntro());
            }
            else
            {
                intro1Canvas.SetActive(false);

                EnableUserIteraction(true);

                this.SetCurrentMusic("game_town1", false);
            }

            // Arriving while Q2_02P or Q2_08P is at task 0 plays that quest's opening cutscene at
            // once, with the short 0.4 s delay because no level-up is pending.
            if (XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask.TaskId == 0)
            {
                StartCoroutine(StartCutscene2(false));
            }
            else if (XQContext.ActiveQuest.QuestId == "Q2_08P" && XQContext.ActiveTask.TaskId == 0)
            {
                StartCoroutine(StartCutscene3(false));
            }
        }

        private void DisableCutscenes()
        {
            cutscene1.gameObject.SetActive(false);
            cutscene2.gameObject.SetActive(false);
            cutscene3.gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs after the base call for the task just completed: it resets Time.timeScale to 1,
        /// whatever value it held, and rebuilds walls, quest givers, NPCs and allies for the new
        /// task.
        /// </summary>
        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            Time.timeScale = 1;

            CheckActiveWallsAndQuests();

            InitSceneObjects();

            // Task 1 of Q2_01P follows the intro's task 0, so this gives back the input that the
            // intro left disabled and turns the fog off.
            if (XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId == 1)
            {
                EnableUserIteraction(true);

                RenderSettings.fog = false;
            }
        }

        /// <summary>
        /// Starts from fixed defaults (1A hidden, the other four walls shown) and then opens walls
        /// from the quest's sequence number and task, so the result depends only on the current
        /// quest state and not on earlier calls.
        /// </summary>
        private void CheckActiveWallsAndQuests()
        {
            SetActive(magicWall1A, false);
            SetActive(magicWall1, true);
            SetActive(magicWall2, true);
            SetActive(magicWall3, true);
            SetActive(magicWall3A, true);

            // Set only when wall 1 opens; most side-quest givers are shown only in that case.
            bool isActiveQuest = false;

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.Info != null)
            {
                // Example: at sequence 20, outside Q2_02P task 0, wall 1 opens and isActiveQuest
                // is set, while 1A stays hidden and wall 2 stays up because both need 24 or more.
                if (XQContext.ActiveQuest.Info.QuestSequence >= 24)
                {
                    SetActive(magicWall1A, true);
                }

                // Wall 1 stays closed while Q2_02P is at task 0, the state in which that quest's
                // cutscene plays on arrival.
                if (XQContext.ActiveQuest.Info.QuestSequence >= 18 && !(XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask.TaskId == 0))
                {
                    SetActive(magicWall1, false);
                    isActiveQuest = true;
                }

                // Likewise, wall 2 stays closed while Q2_08P is at task 0, when cutscene 3 plays.
                if (XQContext.ActiveQuest.Info.QuestSequence >= 24 && !(XQContext.ActiveQuest.QuestId == "Q2_08P" && XQContext.ActiveTask.TaskId == 0))
                {
                    SetActive(magicWall2, false);
                }

                // Walls 3 and 3A open only from task 14 of Q2_08P, whatever the sequence number.
                if (XQContext.ActiveQuest.QuestId == "Q2_08P" && XQContext.ActiveTask.TaskId >= 14)
                {
                    SetActive(magicWall3, false);
                    SetActive(magicWall3A, false);
                }
            }

            // Only uncompleted, non-primary quest controllers are changed; primary and completed
            // ones keep the active state they already have.
            if (questControllers != null)
            {
                foreach (var questController in questControllers)
                {
                    if (questController.QuestInfo != null && questController.QuestInfo.QuestType != XQConsts.QuestTypes.Primary && !questController.IsCompleted)
                    {
                        // Q2_04F, Q2_05F and Q2_06F form a chain: each later one also needs the
                        // one before it completed and the hero's level at least the minimum
                        // monster area level of its location.
                        if (questController.QuestId == "Q2_04F")
                        {
                            questController.gameObject.SetActive(isActiveQuest);
                        }
                        else if (questController.QuestId == "Q2_05F")
                        {
                            GameLocationInfo locationO2 = QuestsHelper.GetLocationById("A2O2");
                            // !(level < min) means level >= min. For example, level 9 against a
                            // minimum of 10 hides the giver, and a location id that returns null
                            // also hides it.
                            bool canEnterLocationO2 = locationO2 != null && !(XQContext.Hero.CharLevel < locationO2.MonsterMinAreaLevel);

                            questController.gameObject.SetActive(isActiveQuest && canEnterLocationO2 == true && XQContext.IsQuestCompleted("Q2_04F") == true);
                        }
                        else if (questController.QuestId == "Q2_06F")
                        {
                            GameLocationInfo locationO3 = QuestsHelper.GetLocationById("A2O3");
                            bool canEnterLocationO3 = locationO3 != null && !(XQContext.Hero.CharLevel < locationO3.MonsterMinAreaLevel);

                            questController.gameObject.SetActive(isActiveQuest && canEnterLocationO3 == true && XQContext.IsQuestCompleted("Q2_05F") == true);
                        }
                        else
                        {
                            questController.gameObject.SetActive(isActiveQuest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the intro text for 3 s, fades it over 1.5 s, then starts cutscene 1 from the start
        /// camera, with pausing blocked for those 4.5 s. Input stays disabled, and TaskCompleted
        /// restores it at Q2_01P task 1.
        /// </summary>
        private IEnumerator FadeOutIntro()
        {
            isPauseDisabled = true;

            yield return new WaitForSeconds(3f);

            FadeOut(intro1Text1, 1.5f);

            yield return new WaitForSeconds(1.5f);

            isPauseDisabled = false;

            heroController.SetIdleCutscene(true);

            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

            Activate(startCamera.gameObject);

            intro1Canvas.SetActive(false);

            PlayCutScene(cutscene1);

            // Fog follows the context setting while cutscene 1 plays; TaskCompleted turns it off
            // at Q2_01P task 1.
            RenderSettings.fog = XQContext.IsFogEnabled();

            this.SetCurrentMusic("game_town1", false);
        }

        /// <summary>
        /// Blocks input and waits 0.4 s, or 2.5 s when called after a level-up, then fades the
        /// screen in over 1 s; the cutscene itself starts from the FadeInCompleted handler.
        /// </summary>
        private IEnumerator StartCutscene2(bool waitForLevelUp)
        {
            EnableUserIteraction(false, true, false);

            yield return new WaitForSeconds(!waitForLevelUp ? 0.4f : 2.5f);

            SceneFader cutscene2Fader = UI.FaderHelper.GetSimpleFader(gameObject);
            cutscene2Fader.FadeInCompleted += Cutscene2Fader_FadeInCompleted;
            cutscene2Fader.FadeIn(1f, 1f);
        }

        /// <summary>
        /// Runs after the fade; the cutscene object must be turned on here because InitSceneObjects
        /// hid it through DisableCutscenes.
        /// </summary>
        private void Cutscene2Fader_FadeInCompleted()
        {
            EnableUserIteraction(false);

            heroController.SetIdleCutscene(true);

            cutscene2.gameObject.SetActive(true);
            PlayCutScene(cutscene2);
        }

        /// <summary>
        /// Same flow as StartCutscene2, for cutscene 3 at Q2_08P task 0.
        /// </summary>
        private IEnumerator StartCutscene3(bool waitForLevelUp)
        {
            EnableUserIteraction(false, true, false);

            yield return new WaitForSeconds(!waitForLevelUp ? 0.4f : 2.5f);

            SceneFader cutscene3Fader = UI.FaderHelper.GetSimpleFader(gameObject);
            cutscene3Fader.FadeInCompleted += Cutscene3Fader_FadeInCompleted;
            cutscene3Fader.FadeIn(1f, 1f);
        }

        private void Cutscene3Fader_FadeInCompleted()
        {
            EnableUserIteraction(false);

            heroController.SetIdleCutscene(true);

            cutscene3.gameObject.SetActive(true);
            PlayCutScene(cutscene3);
        }

        /// <summary>
        /// Called once from Start. Main-quest tasks that end on arrival here are ExitCastle and
        /// ReturnTown, and LeaveFort or ReturnTown2 of Q2_08P; each goes through TaskCompleted,
        /// which also lays out the scene again.
        /// </summary>
        private void CheckCompleteQuests()
        {
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskCode == "ExitCastle")
                {
                    TaskCompleted(false);
                }
                else if (XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask.TaskCode == "ReturnTown")
                {
                    TaskCompleted(false);
                }
                else if (XQContext.ActiveQuest.QuestId == "Q2_08P")
                {
                    if (XQContext.ActiveTask.TaskCode == "LeaveFort" || XQContext.ActiveTask.TaskCode == "ReturnTown2")
                    {
                        TaskCompleted(false);
                    }
                }

                if (activeTaskController != null)
                {
                    // && binds tighter than ||, so the condition reads as three quest/task pairs;
                    // task 2 of any of these side quests is completed as an area cleared.
                    if (activeTaskController.QuestId == "Q2_04F" && activeTaskController.TaskId == 2 ||
                        activeTaskController.QuestId == "Q2_05F" && activeTaskController.TaskId == 2 ||
                        activeTaskController.QuestId == "Q2_06F" && activeTaskController.TaskId == 2)
                    {
                        QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
                    }
                }

                // Task 5 of Q2_03S is completed as a boss kill on arrival.
                if (activeTaskController != null && activeTaskController.QuestId == "Q2_03S" && activeTaskController.TaskId == 5)
                {
                    QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.BossKilled, false);
                }
            }
        }

        /// <summary>
        /// Receives whether a level-up happened, which lengthens the cutscene delay from 0.4 s to
        /// 2.5 s. Returns true only when Q2_09H is active and the scene is reloaded, and false in
        /// every other case, including after a cutscene is started.
        /// </summary>
        protected override bool PrimaryQuestCompleted(bool isLevelUp)
        {
            if (XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask.TaskId == 0)
            {
                StartCoroutine(StartCutscene2(isLevelUp));
            }
            else if (XQContext.ActiveQuest.QuestId == "Q2_08P" && XQContext.ActiveTask.TaskId == 0)
            {
                StartCoroutine(StartCutscene3(isLevelUp));
            }
            else if (XQContext.ActiveQuest.QuestId == "Q2_09H")
            {
                ReloadGameScene();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on start and after each task. The cutscenes are hidden first, so only the handlers
        /// that play them turn them back on.
        /// </summary>
        private void InitSceneObjects()
        {
            DisableCutscenes();
            CheckNPCs();
            InitAllies();
        }

        /// <summary>
        /// The baron group is hidden except during Q2_08P; within that quest the daughter is shown
        /// until task 8 and hidden from then on.
        /// </summary>
        private void CheckNPCs()
        {
            SetActive(npcsBaron, false);

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_08P")
            {
                SetActive(npcsBaron, true);

                SetActive(npcBaronDaughter, true);
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 8)
                {
                    SetActive(npcBaronDaughter, false);
                }
            }
        }

        private IEnumerator InitAlliesDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);

            InitAllies();
        }

        /// <summary>
        /// Acts only while allies have not been built. allies1 is hidden, and during Q2_01P tasks 0
        /// to 2 the current ally is removed, the quest allies from allies1 are created and the flag
        /// is set, which stops any repeat in this scene instance.
        /// </summary>
        private void InitAllies()
        {
            if (!alliesGenerated)
            {
                SetActive(allies1, false);

                if (XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId <= 2)
                {
                    RemoveAlly(false);

                    InitQuestAllies(allies1, null);

                    alliesGenerated = true;
                }
            }
        }
        private void XCheckAutoMode()
        {
            if (XQContext.Slot.Ally == null)
            {
                XQContext.Slot.Ally = new Ally(XQConsts.AllyTypes.barbarian1, LevelHelper.GetAllyLevel(SceneLocationId));
            }
        }
	}
}
