/*
 * Runs the Q4_01P boss area "A4O1P1". Awake turns on the teleport without a destination and hides
 * the boss cutscene and its completion trigger. Start sets the area up from the current task: the
 * boss when the task is KillBoss1, cleared enemies at task 7, and the finished state after task 7
 * or outside Q4_01P. When a task completes and the new task is KillBoss1, a fade-in leads into the
 * boss cutscene. The trigger's handler then ends the cutscene and spawns the boss.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
 public class A4O1P1Scene : GameScene
 {
  private Cutscene cutsceneBoss;
  private GameCutSceneTrigger cutSceneBossTrigger;

  public override string SceneLocationId { get { return "A4O1P1"; } }
  protected override float HeroAgentStepOffset { get { return 0.3f; } }
  protected override float HeroAgentSlopeLimit { get { return 40f; } }

  #region Lifecycle Methods

  public override void Awake()
  {
   base.Awake();
   InitSceneItems();
  }

  private void InitSceneItems()
  {
   SetActive(gameTeleport.gameObject, true);
   // The teleport stays without a destination until ActivateFinalObjects points it to "A4BASE".
   gameTeleport.SetLocationId(null);

   cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();

   // The trigger is added at runtime and given id 2, and its activation is routed to
   // CutSceneBossTrigger_OnActivated.
   cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
   cutSceneBossTrigger.Id = 2;
   cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;

   cutSceneBossTrigger.gameObject.SetActive(false);
   cutsceneBoss.gameObject.SetActive(false);
  }

  public override void Start()
  {
   base.Start();
   if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_01P")
   {
    if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss1")
    {
     XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
     SpawnBoss();
    }
    else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId == 7)
    {
     // Task 7 removes the leftover enemies; it does not kill them.
     ClearEnemies(true);
    }
    else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 7)
    {
     ActivateFinalObjects();
    }
    else
    {
     SetCurrentMusic("game_encounter");
    }
   }
   else
   {
    ActivateFinalObjects();
   }
  }

  #endregion

  #region Methods

  protected override void TaskCompleted(bool isQuestActivator)
  {
   base.TaskCompleted(isQuestActivator);

   if (XQContext.ActiveTask != null)
   {
    // KillBoss1 here is the task that has just become active, so the cutscene plays before the
    // boss fight.
    if (XQContext.ActiveTask.TaskCode == "KillBoss1")
    {
     XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
     StartBossCutscene();
    }
    else if (XQContext.ActiveTask.TaskCode == "InvestigateArea")
    {
     ClearEnemies(false);
    }
    else if (XQContext.ActiveTask.TaskCode == "ReturnFort1")
    {
     ActivateFinalObjects();
    }
   }
  }

  private void StartBossCutscene()
  {
   EnableUserIteraction(false, true, false);

   // The cutscene starts only once the fade-in completes, through BossFader_FadeInCompleted.
   SceneFader bossFader = Engine.UI.FaderHelper.GetSimpleFader(gameObject);
   bossFader.FadeInCompleted += BossFader_FadeInCompleted;
   bossFader.FadeIn(1.0f, 1.0f);

   SetCurrentMusic("game_battle4");
  }

  private void BossFader_FadeInCompleted()
  {
   ReviveAllyIfDead();
   EnableUserIteraction(false);

   PauseFog();
   heroController.SetIdleCutscene(true);
   cutsceneBoss.gameObject.SetActive(true);
   PlayCutScene(cutsceneBoss);
  }

  /// <summary>
  /// Gives control back, spawns the boss and resets time scale to 1. The cutscene is then stopped
  /// and destroyed, so it cannot play again in this scene.
  /// </summary>
  private void CutSceneBossTrigger_OnActivated(int id)
  {
   EnableUserIteraction(true);
   ResumeFog();
   SpawnBoss();
   Time.timeScale = 1;
   cutsceneBoss.Stop();
   Destroy(cutsceneBoss.gameObject);
  }

  private void SpawnBoss()
  {
   // Existing enemies are cleared first, so only the regions coded "BOSS" are populated.
   RemoveAllEnemies(true, false, false);
   SpawnRegionsByCode("BOSS", true);
   SetCurrentMusic("game_boss_battle2", true);
  }

  /// <summary>
  /// True removes the enemies; false kills them, which is the path used when InvestigateArea
  /// becomes active.
  /// </summary>
  private void ClearEnemies(bool removeEnemies)
  {
   if (removeEnemies)
   {
    RemoveAllEnemies(true, true, false);
   }
   else
   {
    KillAllEnemies(true);
   }

   SetCurrentMusic("game_encounter");
  }

  private void ActivateFinalObjects()
  {
   RemoveAllEnemies(true, true, false);
   gameTeleport.SetLocationId("A4BASE");
   SetCurrentMusic("game_encounter");
  }

  #endregion
 }
}
