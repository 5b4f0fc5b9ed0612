/*
 * Runs quest Q1_07P in location A1O4. On Start it rebuilds the ally groups for the current task
 * ID. Whenever the active task is LeaveForest, it waits half a second, fades and plays a final
 * cutscene whose end trigger completes that task. The daughter ally dying ends the game, and
 * completing the primary quest reloads the scene without calling the base handling. CheckFinalTask
 * runs both from Start and after every task completion, so LeaveForest starts its cutscene however
 * it becomes active.
 */
using CinemaDirector;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O4Scene : GameScene
    {
        /// <summary>
        /// Ally groups: CheckQuestItems hides all three, then passes allies1 as the group to
        /// InitQuestAllies, with allies2 or allies3 supplying only a transform.
        /// </summary>
        public GameObject allies1;
        public GameObject allies2;
        public GameObject allies3;

        private Cutscene cutsceneFinal;
        private Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneFinalTrigger;

        private bool playingFinalMusic;

        public override string SceneLocationId { get { return "A1O4"; } }

        protected override float HeroAgentStepOffset { get { return 0.25f; } }
        protected override float HeroAgentSlopeLimit { get { return 20; } }

        protected override string AutoGameMusicName { get { return "game_outdoor_general1"; } }

        public override void Start()
        {
            base.Start();

            // InitQuestItems must come first because CheckQuestItems can start the final cutscene
            // path, which uses cutsceneFinal.
            InitQuestItems();
            CheckQuestItems();
        }

        private void InitQuestItems()
        {
            cutsceneFinal = gameObject.FindByName("CutsceneFinal").GetComponent<Cutscene>();

            cutSceneFinalTrigger = gameObject.FindByName("CutsceneFinalCompleteTrigger").AddComponent<Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneFinalTrigger.Id = 3;
            cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
            cutSceneFinalTrigger.gameObject.SetActive(false);

            cutsceneFinal.gameObject.SetActive(false);
        }

        private void CutSceneFinalTrigger_OnActivated(int id)
        {
            // Leaves interaction in the same mode that StartFinalCutscene set, resets the time
            // scale, destroys the cutscene and then calls TaskCompleted(false), which reaches
            // CheckFinalTask again with ActiveTask as the base leaves it.
            EnableUserIteraction(false, true, false);

            Time.timeScale = 1;

            cutsceneFinal.Stop();
            GameObject.Destroy(cutsceneFinal.gameObject);
            TaskCompleted(false);
        }

        private IEnumerator CheckQuestItemsDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);

            CheckQuestItems();
        }

        private void CheckQuestItems()
        {
            // Resets before choosing: the ally is removed and every group hidden, so outside
            // Q1_07P or for a task ID other than 2, 3 or 4 no allies are shown. Example: task 3
            // shows allies1 with allies2's transform, and task 4 uses allies3's transform.
            RemoveAlly();

            SetActive(allies1, false);
            SetActive(allies2, false);
            SetActive(allies3, false);

            if (XQuestARPG1.Common.XQContext.ActiveQuest != null && XQuestARPG1.Common.XQContext.ActiveTask != null &&
                XQuestARPG1.Common.XQContext.ActiveQuest.QuestId == "Q1_07P")
            {
                if (XQuestARPG1.Common.XQContext.ActiveTask.TaskId == 2)
                {
                    InitQuestAllies(allies1, null);
                }
                else if (XQuestARPG1.Common.XQContext.ActiveTask.TaskId == 3)
                {
                    InitQuestAllies(allies1, allies2.transform);
                }
                else if (XQuestARPG1.Common.XQContext.ActiveTask.TaskId == 4)
                {
                    InitQuestAllies(allies1, allies3.transform);
                }
            }

            CheckFinalTask();
        }

        protected override void AllyKilled(XQuestARPG1.Controllers.Enemies.AllyController allyController)
        {
            base.AllyKilled(allyController);

            // Losing the baron_daughter ally ends the game with the gameDaughterDead text, after
            // the base handling has run.
            if (allyController.Ally.AllyType == XQuestARPG1.Common.XQConsts.AllyTypes.baron_daughter)
            {
                ShowGameOver(XQuestARPG1.Engine.Language.XRes.GetString("gameDaughterDead"), false);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            CheckFinalTask();
        }

        protected override bool PrimaryQuestCompleted(bool isLevelUp)
        {
            // Returns true right after ReloadGameScene without calling the base method.
            ReloadGameScene();
            return true;
        }

        private void CheckFinalTask()
        {
            if (XQuestARPG1.Common.XQContext.ActiveTask != null && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "LeaveForest")
            {
                // Stores LeaveForest as CutsceneDialogueTask before the coroutine starts.
                XQuestARPG1.Common.XQContext.CutsceneDialogueTask = XQuestARPG1.Common.XQContext.ActiveTask;
                StartPausableCoroutine(StartFinalCutscene());
            }
        }

        private IEnumerator StartFinalCutscene()
        {
            // Start final cutscene
            EnableUserIteraction(false, true, false);

            // Half-second wait in scaled time before the fade.
            yield return new WaitForSeconds(0.5f);

            var finalFader = XQuestARPG1.Engine.UI.FaderHelper.GetSimpleFader(gameObject);
            finalFader.FadeInCompleted += FinalFader_FadeInCompleted;
            finalFader.FadeIn(1f, 0.6f);
            SetCurrentMusic("game_ambush_2", false);
        }

        private void FinalFader_FadeInCompleted()
        {
            EnableUserIteraction(false);
            RemoveAllEnemies(true, true, false);

            heroController.SetIdleCutscene(true);

            cutsceneFinal.gameObject.SetActive(true);
            PlayCutScene(cutsceneFinal);
        }
    }
}
