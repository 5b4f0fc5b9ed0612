/*
 * Runs the forest location "A4O1". Awake hides cutscene1. Start plays it with the hero idle and
 * input off when Q4_01P is at task 3. Every task completion resets time scale to 1 and hides the
 * cutscene. Input is given back only when the new task is task 5 of Q4_01P.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
 public class A4O1Scene : GameScene
 {
  private Cutscene cutscene1;

  public override string SceneLocationId { get { return "A4O1"; } }
  protected override float HeroAgentStepOffset { get { return 0.3f; } }
  protected override float HeroAgentSlopeLimit { get { return 30f; } }

  protected override string AutoGameMusicName { get { return "game_outdoor_forest_1"; } }

  protected override float EnemiesLightIntensity { get { return 1.2f; } }

  #region Lifecycle Methods

  public override void Awake()
  {
   base.Awake();
   InitSceneItems();
  }

  private void InitSceneItems()
  {
   cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
   DisableCutscenes();
  }

  private void DisableCutscenes()
  {
   cutscene1.gameObject.SetActive(false);
  }

  public override void Start()
  {
   base.Start();
   CheckCompleteQuests();
  }

  #endregion

  #region Methods

  private void CheckCompleteQuests()
  {
   if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null &&
    XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId == 3)
   {
    StartCutscene();
   }
  }

  protected override void TaskCompleted(bool isQuestActivator)
  {
   base.TaskCompleted(isQuestActivator);
   Time.timeScale = 1;
   DisableCutscenes();

   // Tasks completed between the cutscene and task 5 keep input disabled; only reaching task 5
   // gives control back.
   if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId == 5)
   {
    EnableUserIteraction(true);
   }
  }

  private void StartCutscene()
  {
   heroController.SetIdleCutscene(true);
   // Hands the current task to the cutscene dialogue before input is turned off and the cutscene
   // plays.
   XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
   EnableUserIteraction(false);
   PlayCutScene(cutscene1);
  }

  #endregion
 }
}
