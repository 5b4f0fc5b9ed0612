using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.UI;

using CinemaDirector;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    /// <summary>
    /// Hub scene for "A3BASE". Magic walls, the intro, allies and auto-completed tasks all follow
    /// the active quest and task. Actions and the hero light are off here.
    /// </summary>
    public class A3BaseScene : GameScene
    {
        private Camera startCamera;
        private CinemaDirector.Cutscene cutscene1;

        private GameObject magicWall0;
        private GameObject magicWall1;
        private GameObject magicWall2;
        private GameObject magicWall3;

        /// <summary>
        /// Public, so it is assigned in the inspector. The other objects are found by name in
        /// InitSceneItems.
        /// </summary>
        public GameObject allies1;

        private GameObject intro1Canvas;
        private Text intro1Text1;

        private bool alliesGenerated;

        public override string SceneLocationId
        {
            get
            {
                return "A3BASE";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.4f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 50.0f;
            }
        }

        public override bool IsActionsDisabledInScene
        {
            get
            {
                return true;
            }
        }

        protected override bool HeroLightEnabled
        {
            get
            {
                return false;
            }
        }

        public override void Awake()
        {
            base.Awake();

            // Starts Q3_01P when no quest is active. InitQuestItems, CheckAllies and the Start
            // path then read ActiveQuest.QuestId without a null check.
            InitQuest();
            // The lookups run in Awake, so every field is set before Start uses it.
            InitSceneItems();
        }

        public override void Start()
        {
            base.Start();
            InitQuestItems();

            CheckCompleteQuests();
        }

        private void InitQuest()
        {
            if (XQContext.ActiveQuest == null)
            {
                XQContext.BeginPrimaryQuest("Q3_01P");
            }
        }

        private void InitSceneItems()
        {
            cutscene1 = UnityExtensions.FindByName(this.gameObject, "Cutscene1").GetComponent<CinemaDirector.Cutscene>();
            startCamera = UnityExtensions.FindByName(this.gameObject, "StartCamera").GetComponent<Camera>();

            magicWall0 = UnityExtensions.FindByName(this.gameObject, "MagicWall0");
            magicWall1 = UnityExtensions.FindByName(this.gameObject, "MagicWall1");
            magicWall2 = UnityExtensions.FindByName(this.gameObject, "MagicWall2");
            magicWall3 = UnityExtensions.FindByName(this.gameObject, "MagicWall3");

            intro1Canvas = UnityExtensions.FindByName(this.gameObject, "Canvas_Intro");

            // Text1 is searched under the intro canvas, so the canvas lookup must come first.
            intro1Text1 = UnityExtensions.FindByName(intro1Canvas, "Text1").GetComponent<Text>();
        }

        private void InitQuestItems()
        {
            CheckActiveWallsAndQuests();
            InitSceneObjects();

            // The intro plays only on task 0 of Q3_01P. Input stays off until task 1 is reached
            // after the cutscene.
            if (XQContext.ActiveQuest.QuestId == "Q3_01P"
                && XQContext.ActiveTask.TaskId == 0)
            {
                intro1Canvas.SetActive(true);
                EnableUserIteraction(false);

                StartCoroutine(FadeOutIntro());
            }
            else
            {
                intro1Canvas.SetActive(false);
                EnableUserIteraction(true);

                // Every other state skips the intro and gives control and town music straight
                // away.
                SetCurrentMusic("game_town2", false);
            }
        }

        private void DisableCutscenes()
        {
            cutscene1.gameObject.SetActive(false);
        }

        /// <summary>
        /// Walls and scene objects are re-evaluated after each completion because the quest state
        /// has just advanced.
        /// </summary>
        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            //in case it was slowed down
            Time.timeScale = 1.0f;

            CheckActiveWallsAndQuests();
            InitSceneObjects();

            // Task 1 of Q3_01P follows the intro cutscene. Fog paused in FadeOutIntro resumes
            // here, and input that was disabled in InitQuestItems comes back.
            if (XQContext.ActiveQuest.QuestId == "Q3_01P"
                && XQContext.ActiveTask.TaskId == 1) //check is the cutscene is complete
            {
                ResumeFog();
                EnableUserIteraction(true);
            }
            else if (activeTaskController != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask.TaskCode == "SpeakToTemplar")
            {
                StartTemplarDialogue();
            }
        }

        /// <summary>
        /// Walls are first reset to their defaults: wall0 open, walls 1 to 3 closed. Each call then
        /// gives the same result for the same quest state, whatever an earlier call left.
        /// </summary>
        private void CheckActiveWallsAndQuests()
        {
            SetActive(magicWall0, false);
            SetActive(magicWall1, true);//Initial wall
            SetActive(magicWall2, true);//Initial Wall
            SetActive(magicWall3, true);//Initial wall

            bool showInProgressQuest = true;

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.Info != null)
            {
                // Wall0 is closed only during tasks 0 and 1 of Q3_01P.
                if (XQContext.ActiveQuest.QuestId == "Q3_01P" && XQContext.ActiveTask.TaskId <= 1)
                {
                    SetActive(magicWall0, true);//Initial Wall
                }

                // Walls open by QuestSequence. Wall1 opens from 30, except on Q3_02P task 0. Wall2
                // opens from 31, except on Q3_03P task 0. Wall3 opens from 31, but stays closed
                // through Q3_03P tasks 0 to 7. For example, Q3_03P on task 5 leaves wall2 open and
                // wall3 closed, if that quest's sequence is at least 31.
                if (XQContext.ActiveQuest.Info.QuestSequence >= 30 && !(XQContext.ActiveQuest.QuestId == "Q3_02P" && XQContext.ActiveTask.TaskId == 0))
                {
                    SetActive(magicWall1, false);
                }

                if (XQContext.ActiveQuest.Info.QuestSequence >= 31 && !(XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask.TaskId == 0))
                {
                    SetActive(magicWall2, false);
                }

                if (XQContext.ActiveQuest.Info.QuestSequence >= 31 && !(XQContext.ActiveQuest.QuestId == "Q3_03P" 
                    && XQContext.ActiveTask.TaskId <= 7)) //do not change if in escape cutscene, remove on complete
                {
                    SetActive(magicWall3, false);
                }
            }

            if (questControllers != null)
            {
                // Hidden quests are never touched. Completed ones are hidden. Among the incomplete
                // ones only Q3_04F is set active; the rest keep their current state.
                foreach (QuestController c in questControllers)
                {
                    if (c.QuestInfo != null && c.QuestInfo.QuestType != QuestTypes.Hidden)
                    {
                        if (!c.IsCompleted)
                        {
                            if (c.QuestId == "Q3_04F")
                            {
                                c.gameObject.SetActive(showInProgressQuest);
                            }
                        }
                        else
                        {
                            c.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the intro text 3 s, then fades it over 1.5 s. Pause stays blocked for those 4.5 s
        /// and is unblocked before the cutscene starts.
        /// </summary>
        private IEnumerator FadeOutIntro()
        {
            isPauseDisabled = true;

            yield return new WaitForSeconds(3.0f);

            FadeOut(intro1Text1, 1.5f);
            yield return new WaitForSeconds(1.5f);//wait until fade out finished

            isPauseDisabled = false;

            heroController.SetIdleCutscene(true);
            // Assigned before PlayCutScene, the same order the boss scenes use.
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            Activate(startCamera.gameObject);
            intro1Canvas.SetActive(false);
            PlayCutScene(cutscene1);

            // Resumed in TaskCompleted once Q3_01P reaches task 1.
            PauseFog();

            SetCurrentMusic("game_town2", false);
        }

        /// <summary>
        /// On arrival, ReturnCity1, ReturnCity2 and EscapeTemple3 complete at once. ActiveQuest is
        /// read without a null check whenever a task exists.
        /// </summary>
        private void CheckCompleteQuests()
        {
            if (XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveQuest.QuestId == "Q3_01P"
                    && XQContext.ActiveTask.TaskCode == "ReturnCity1")
                {
                    TaskCompleted(false);
                }
                else if (XQContext.ActiveQuest.QuestId == "Q3_02P"
                    && XQContext.ActiveTask.TaskCode == "ReturnCity2")
                {
                    TaskCompleted(false);
                }
                else if (XQContext.ActiveQuest.QuestId == "Q3_03P"
                    && XQContext.ActiveTask.TaskCode == "EscapeTemple3")
                {
                    TaskCompleted(false);
                }
                else if (activeTaskController != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask.TaskCode == "SpeakToTemplar")
                {
                    StartTemplarDialogue();
                }

                // This is a separate if, not part of the chain above. It is evaluated even after
                // one of those tasks was completed.
                if (activeTaskController != null && activeTaskController.QuestId == "Q3_04F" && activeTaskController.TaskId == 2)
                {
                    QuestTask_TaskCompleted(activeTaskController, QuestTaskCompletionTypes.AreaCleared, false);
                }
            }
        }

        private void InitSceneObjects()
        {
            DisableCutscenes();
            CheckAllies();
        }

        private void StartTemplarDialogue()
        {
            // Callers check activeTaskController for null before calling this.
            QuestTask_TaskCompleted(activeTaskController, QuestTaskCompletionTypes.Trigger, false);
        }

        private IEnumerator CheckAlliesDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            CheckAllies();
        }

        private void CheckAllies()
        {
            // Allies are generated at most once per scene instance. Later TaskCompleted calls do
            // not create them again.
            if (!alliesGenerated)
            {
                SetActive(allies1, false);

                // Allies are generated from Q3_03P task 9 onward. Before that allies1 stays
                // inactive.
                if (XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask.TaskId >= 9)
                {
                    //cutscene needs army at start
                    InitQuestAllies(allies1, null);
                    alliesGenerated = true;
                }
            }
        }

        /// <summary>
        /// Returns true only when Q3_09H completed and the scene was reloaded. Every other quest
        /// returns false.
        /// </summary>
        protected override bool PrimaryQuestCompleted(bool isLevelUp)
        {
            if (XQContext.ActiveQuest.QuestId == "Q3_09H")
            {
                ReloadGameScene();
                return true;
            }

            return false;
        }

    }
}
