/*
 * Runs the base location "A4BASE" and ties what is visible in it to quest progress. Awake makes
 * sure a quest is active and caches the scene objects; Start then either plays the opening intro
 * or starts normal play, and after that completes any pending return task. Each time a task
 * completes, the walls, side quests, NPC groups and allies are all set again from the current
 * quest and task. Allies are spawned at most once for each flag, and alliesGenerated1 is reset at
 * one point of the quest.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
 public class A4BaseScene : GameScene
 {
  #region FinalFields

  /// <summary>
  /// Intro overlay with its text. The text stays on screen for 3 seconds and then fades out in
  /// FadeOutIntro.
  /// </summary>
  GameObject intro1Canvas;
  Text intro1Text1;

  #endregion

  private Camera startCamera;
  private Cutscene cutscene1;
  private GameObject magicWall0;
  private GameObject magicWall1;
  private GameObject magicWall2;
  private GameObject magicWall3;
  private GameObject magicWallFight;

  public GameObject npcTemplar;
  public GameObject allies1;
  public GameObject allies2;

  public GameObject npcsPart1;
  public GameObject npcsPart2;
  public GameObject npcsPart2ToDisable;

  /// <summary>
  /// Keeps CheckAllies from spawning allies1 a second time. It is set when allies1 is spawned and
  /// cleared in TaskCompleted once Q4_01P reaches task 2.
  /// </summary>
  private bool alliesGenerated1;
  /// <summary>
  /// Passed to InitQuestAllies together with allies2 when that group is spawned.
  /// </summary>
  public GameObject[] allies2Targets;
  private bool alliesGenerated2;

  public override string SceneLocationId { get { return "A4BASE"; } }
  protected override float HeroAgentStepOffset { get { return 0.4f; } }
  protected override float HeroAgentSlopeLimit { get { return 45f; } }

  public override bool IsActionsDisabledInScene { get { return true; } }

  #region Lifecycle Methods

  /// <summary>
  /// InitQuest must run before Start, because InitQuestItems reads ActiveQuest.QuestId without
  /// checking it for null.
  /// </summary>
  public override void Awake()
  {
   base.Awake();
   InitQuest();
   InitSceneItems();
  }

  public override void Start()
  {
   base.Start();
   InitQuestItems();
   CheckCompleteQuests();
  }


  #endregion

  #region Methods

  private void InitQuest()
  {
   if (XQContext.ActiveQuest == null)
   {
    // With no active quest, the chapter's first primary quest is started, so the rest of the setup
    // always has a quest to read.
    XQContext.BeginPrimaryQuest("Q4_01P");
   }
  }

  private void InitSceneItems()
  {
   cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
   startCamera = gameObject.FindByName("StartCamera").GetComponent<Camera>();
   magicWall0 = gameObject.FindByName("MagicWall0");
   magicWall1 = gameObject.FindByName("MagicWall1");
   magicWall2 = gameObject.FindByName("MagicWall2");
   magicWall3 = gameObject.FindByName("MagicWall3");
   magicWallFight = gameObject.FindByName("MagicWallFight");

   #region UI

   intro1Canvas = gameObject.FindByName("Canvas_Intro");
   intro1Text1 = intro1Canvas.FindByName("Text1").GetComponent<Text>();

   #endregion
  }

  private void InitQuestItems()
  {
   CheckActiveWallsAndQuests();
   InitSceneObjects();

   // Only at task 0 of Q4_01P is the intro shown and input blocked; the FadeOutIntro coroutine
   // then leads into cutscene1. In every other state the overlay is hidden and control is given
   // back straight away.
   if (XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId == 0)
   {
    intro1Canvas.SetActive(true);
    EnableUserIteraction(false);
    StartCoroutine(FadeOutIntro());
   }
   else
   {
    intro1Canvas.SetActive(false);
    EnableUserIteraction(true);
    SetCurrentMusic("game_town3");
   }
  }

  private void DisableCutscenes()
  {
   cutscene1.gameObject.SetActive(false);
  }

  protected override void TaskCompleted(bool isQuestActivator)
  {
   base.TaskCompleted(isQuestActivator);
   // Sets the game back to normal speed before the scene is rebuilt for the new task.
   Time.timeScale = 1;
   CheckActiveWallsAndQuests();

   // Clearing the flag lets CheckAllies run again. At task 2, which is above 1, it hides allies1
   // and shows npcTemplar, and the flag stays false.
   if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId == 2)
   {
    alliesGenerated1 = false;
   }

   InitSceneObjects();

   if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null)
   {
    // Task 1 is reached when the opening cutscene ends, so the fog paused in FadeOutIntro resumes
    // and input comes back.
    if (XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId == 1)
    {
     ResumeFog();
     EnableUserIteraction(true);
    }
   }
  }

  /// <summary>
  /// Every wall is switched on first, so each call works out the wall state again from the current
  /// progress alone. Each wall opens either at a task within its own quest or once QuestSequence
  /// passes a threshold. For example, QuestSequence 44 opens magicWallFight, magicWall0 (44 &gt;
  /// 42) and magicWall1 (44 &gt; 43). It does not open magicWall2, which needs a value above 44 or
  /// Q4_03P at task 1 or later.
  /// </summary>
  private void CheckActiveWallsAndQuests()
  {
   SetActive(magicWall0, true);
   SetActive(magicWall1, true);
   SetActive(magicWall2, true);
   SetActive(magicWall3, true);
   SetActive(magicWallFight, true);

   bool questsEnabled = true;

   if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.Info != null)
   {
    if ((XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId >= 3) ||
    (XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.Info.QuestSequence > 42)
    )
    {
     questsEnabled = true;
     SetActive(magicWallFight, false);
    }

    if ((XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId >= 3) ||
    (XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.Info.QuestSequence > 42)
    )
    {
     SetActive(magicWall0, false);
    }

    if ((XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskId >= 2) ||
    (XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.Info.QuestSequence > 43)
    )
    {
     SetActive(magicWall1, false);
    }

    if ((XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskId >= 1) ||
    (XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.Info.QuestSequence > 44)
    )
    {
     SetActive(magicWall2, false);
    }

    if ((XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskId >= 2) ||
   (XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.Info.QuestSequence > 45)
   )
    {
     SetActive(magicWall3, false);
    }
   }

   // Only non-primary quest givers are touched. Completed ones are hidden, an incomplete Q4_05F
   // follows questsEnabled, and other incomplete ones are left as they are.
   if (questControllers != null)
   {
    foreach (var controller in questControllers)
    {
     if (controller.QuestInfo != null && controller.QuestInfo.QuestType != XQConsts.QuestTypes.Primary)
     {
      if (controller.IsCompleted == false)
      {
       if (controller.QuestId == "Q4_05F")
       {
        controller.gameObject.SetActive(questsEnabled);
       }
      }
      else
      {
       controller.gameObject.SetActive(false);
      }
     }
    }
   }
  }

  /// <summary>
  /// Pausing is blocked while the intro text holds for 3 seconds and fades over 1.5 seconds, 4.5
  /// seconds in all. Then the hero is set idle, the current task is handed to the cutscene
  /// dialogue, and cutscene1 plays from the start camera with the fog paused.
  /// </summary>
  private IEnumerator FadeOutIntro()
  {
   isPauseDisabled = true;
   yield return new WaitForSeconds(3.0f);
   FadeOut(intro1Text1, 1.5f);
   yield return new WaitForSeconds(1.5f);

   isPauseDisabled = false;

   heroController.SetIdleCutscene(true);
   XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

   Activate(startCamera.gameObject);
   intro1Canvas.SetActive(false);
   PlayCutScene(cutscene1);
   PauseFog();

   SetCurrentMusic("game_town3");
  }

  /// <summary>
  /// Arriving at the base during a ReturnFort1, ReturnFort2 or ReturnFort3 task finishes that task
  /// at once. The Q4_05F check is separate, so it runs whichever branch was taken.
  /// </summary>
  private void CheckCompleteQuests()
  {
   if (XQContext.ActiveTask != null)
   {
    if (XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskCode == "ReturnFort1")
    {
     TaskCompleted(false);
    }
    else if (XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskCode == "ReturnFort2")
    {
     TaskCompleted(false);
    }
    else if (XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskCode == "ReturnFort3")
    {
     TaskCompleted(false);
    }

    if (activeTaskController != null && activeTaskController.QuestId == "Q4_05F" && activeTaskController.TaskId == 2)
    {
     // Task 2 of Q4_05F is finished as an area-cleared completion as soon as the scene starts.
     QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
    }
   }
  }

  /// <summary>
  /// Part 1 NPCs are the default. During Q4_04P, part 2 replaces them, and the npcsPart2ToDisable
  /// group is shown only before task 2.
  /// </summary>
  private void InitSceneObjects()
  {
   DisableCutscenes();
   SetActive(npcsPart1, true);
   SetActive(npcsPart2, false);
   SetActive(npcsPart2ToDisable, false);

   if (XQContext.ActiveQuest.QuestId == "Q4_04P")
   {
    SetActive(npcsPart1, false);
    SetActive(npcsPart2, true);

    if (XQContext.ActiveTask.TaskId < 2)
    {
     SetActive(npcsPart2ToDisable, true);
    }
   }

   CheckAllies();
  }

  private IEnumerator CheckAlliesDelayed(float delay)
  {
   yield return new WaitForSeconds(delay);
   CheckAllies();
  }

  /// <summary>
  /// Each group is spawned once and then skipped while its flag is set. allies1 appears for Q4_01P
  /// tasks 0 and 1 in place of npcTemplar; allies2 appears at Q4_04P task 2, together with its
  /// targets.
  /// </summary>
  private void CheckAllies()
  {
   if (alliesGenerated1 == false)
   {
    SetActive(allies1, false);
    SetActive(npcTemplar, true);

    if (XQContext.ActiveQuest.QuestId == "Q4_01P" && XQContext.ActiveTask.TaskId <= 1)
    {
     SetActive(npcTemplar, false);
     InitQuestAllies(allies1, null);
     alliesGenerated1 = true;
    }
   }

   if (alliesGenerated2 == false)
   {
    SetActive(allies2, false);

    if (XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskId == 2)
    {
     InitQuestAllies(allies2, null, allies2Targets, true);
     alliesGenerated2 = true;
    }
   }
  }

  #endregion
 }
}
