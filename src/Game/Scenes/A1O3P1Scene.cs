/*
 * Drives the quest flow for location A1O3P1 around two tasks. KillFireDemon plays a boss cutscene
 * and then spawns the boss. EscapeFortress waits three seconds, plays a final cutscene, then
 * removes enemies and the ally and shows the final effects. Loading the scene with either task
 * already active applies its end state directly in Start. A third trigger on
 * CutsceneFinalCompleteTriggerMid switches the music early and sets playingFinalMusic so
 * ActivateFinalObjects does not restart it.
 */
using CinemaDirector;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O3P1Scene : GameScene
    {
        /// <summary>
        /// Found by name and deactivated in InitQuestItems; each is destroyed by its trigger
        /// handler, after which the field refers to a destroyed object.
        /// </summary>
        private Cutscene cutsceneBoss;
        private Cutscene cutsceneFinal;

        private Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneBossTrigger;
        private Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneFinalTrigger;
        /// <summary>
        /// Added at runtime with Id 4; its handler only changes the music and sets
        /// playingFinalMusic, leaving the cutscene running.
        /// </summary>
        private Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger cutSceneFinalMidTrigger;

        /// <summary>
        /// Effect groups hidden at start and shown only by ActivateFinalObjects.
        /// </summary>
        private GameObject finalEffects;
        private GameObject bloodEffects;

        /// <summary>
        /// Set once the mid trigger has started cutscene_evil_emperor; nothing here clears it, so
        /// after that ActivateFinalObjects skips its own music call for the rest of the scene load.
        /// </summary>
        private bool playingFinalMusic;

        public override string SceneLocationId { get { return "A1O3P1"; } }

        protected override float HeroAgentStepOffset { get { return 0.5f; } }
        protected override float HeroAgentSlopeLimit { get { return 45; } }

        protected override float HeroLightIntensity { get { return 6; } }
        protected override float HeroLightRange { get { return 7; } }
        protected override float HeroLightY { get { return 5; } }

        public override void Start()
        {
            base.Start();

            // Must precede the task checks, which call SpawnBoss or ActivateFinalObjects;
            // ActivateFinalObjects shows the effects this call hides and uses the fields it fills.
            InitQuestItems();

            // Check quest task
            if (XQuestARPG1.Common.XQContext.ActiveTask != null && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "KillFireDemon")
            {
                SpawnBoss();
            }
            else if (XQuestARPG1.Common.XQContext.ActiveTask != null && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "EscapeFortress")
            {
                ActivateFinalObjects();
            }
            else
            {
                SetCurrentMusic("game_dark_3");
            }

            CheckQuest();
        }

        private void CheckQuest()
        {
        }

        private void SpawnBoss()
        {
            RemoveAllEnemies(true, false, false);
            // Removes the ally as well as the enemies before spawning regions, so the boss fight
            // starts without the ally.
            RemoveAlly();
            SpawnRegionsByCode(null, true);

            SetCurrentMusic("game_boss_battle4", true);
        }

        private void InitQuestItems()
        {
            cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
            cutsceneFinal = gameObject.FindByName("CutsceneFinal").GetComponent<Cutscene>();

            // Effects
            finalEffects = gameObject.FindByName("FinalEffects");
            SetActive(finalEffects, false);

            bloodEffects = gameObject.FindByName("BloodEffects");
            SetActive(bloodEffects, false);

            cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneBossTrigger.Id = 2;
            cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
            cutSceneBossTrigger.gameObject.SetActive(false);

            cutSceneFinalTrigger = gameObject.FindByName("CutsceneFinalCompleteTrigger").AddComponent<Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneFinalTrigger.Id = 3;
            cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
            cutSceneFinalTrigger.gameObject.SetActive(false);

            cutSceneFinalMidTrigger = gameObject.FindByName("CutsceneFinalCompleteTriggerMid").AddComponent<Zenvodor.XQuestARPG1.Items.Game.GameCutSceneTrigger>();
            cutSceneFinalMidTrigger.Id = 4;
            cutSceneFinalMidTrigger.OnActivated += CutSceneFinalMidTrigger_OnActivated;
            cutSceneFinalMidTrigger.gameObject.SetActive(false);

            cutsceneBoss.gameObject.SetActive(false);
            cutsceneFinal.gameObject.SetActive(false);
        }

        private void CutSceneFinalMidTrigger_OnActivated(int id)
        {
            SetCurrentMusic("cutscene_evil_emperor", true);
            playingFinalMusic = true;
        }

        private void CutSceneFinalTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            ActivateFinalObjects();

            // Resets the time scale to 1 before gameplay resumes, whatever value it held during
            // the cutscene.
            Time.timeScale = 1;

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

            if (XQuestARPG1.Common.XQContext.ActiveTask != null)
            {
                // KillFireDemon starts the boss cutscene at once, while EscapeFortress goes
                // through a pausable coroutine because StartFinalCutscene waits before fading.
                if (XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "KillFireDemon")
                {
                    XQuestARPG1.Common.XQContext.CutsceneDialogueTask = XQuestARPG1.Common.XQContext.ActiveTask;
                    StartBossCutscene();
                }
                else if (XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "EscapeFortress")
                {
                    XQuestARPG1.Common.XQContext.CutsceneDialogueTask = XQuestARPG1.Common.XQContext.ActiveTask;
                    StartPausableCoroutine(StartFinalCutscene());
                }
            }
        }

        private void StartBossCutscene()
        {
            // Start boss cutscene
            EnableUserIteraction(false, true, false);

            var fader = XQuestARPG1.Engine.UI.FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += BossFader_FadeInCompleted;
            fader.FadeIn(1f, 1f);
            SetCurrentMusic("game_boss_battle5", false);
        }

        private void BossFader_FadeInCompleted()
        {
            ReviveAllyIfDead();
            EnableUserIteraction(false);
            RemoveAllEnemies(true, false, false);

            heroController.SetIdleCutscene(true);

            cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(cutsceneBoss);
        }

        private IEnumerator StartFinalCutscene()
        {
            // Start final cutscene
            EnableUserIteraction(false, true, false);

            // WaitForSeconds counts scaled time, so this three-second delay stretches when
            // Time.timeScale is lowered.
            yield return new WaitForSeconds(3);

            var finalFader = XQuestARPG1.Engine.UI.FaderHelper.GetSimpleFader(gameObject);
            finalFader.FadeInCompleted += FinalFader_FadeInCompleted;
            finalFader.FadeIn(1f, 0.6f);
            SetCurrentMusic("game_emotional_1", false);
        }

        private void FinalFader_FadeInCompleted()
        {
            // Unlike the boss path, this does not revive the ally; ActivateFinalObjects removes
            // the ally when the cutscene ends.
            EnableUserIteraction(false);
            RemoveAllEnemies(true, true, false);

            heroController.SetIdleCutscene(true);

            cutsceneFinal.gameObject.SetActive(true);
            PlayCutScene(cutsceneFinal);
        }

        private void ActivateFinalObjects()
        {
            RemoveAllEnemies(true, true, false);
            RemoveAlly();

            SetActive(finalEffects, true);
            SetActive(bloodEffects, true);

            // Example: if the mid trigger fired during the cutscene, the flag is true and the
            // track already playing is left alone; loading straight into EscapeFortress leaves the
            // flag false, so the track starts here.
            if (!playingFinalMusic)
            {
                SetCurrentMusic("cutscene_evil_emperor");
            }
        }
    }
}
