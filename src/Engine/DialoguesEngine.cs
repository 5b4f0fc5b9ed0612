/*
 * Runs one quest-task dialogue as a chain of coroutines, then reports the outcome through
 * DialogueCompleted and destroys itself. GetInstance builds it from a prefab and calls Init, and
 * StartDialogue starts the chain. In that chain DisplayCurrentLine shows a line, moves the shared
 * camera and schedules ContinueDialogue, which advances currentLineIdx and either shows the next
 * line or ends the dialogue. Pause, skip and close stop every coroutine on this object, then
 * restart or end the chain. For a quest activator the end waits for the confirm window to close
 * while the game is paused, and the camera pose from Init is restored on teardown.
 */
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Engine
{
    public class DialoguesEngine : MonoBehaviour
    {
        /// <summary>
        /// Seconds waited before the first line appears after StartDialogue.
        /// </summary>
        private const float BASE_START_DELAY = 0.8f;
        public QuestInfo Quest;
        public QuestTaskInfo Task;
        /// <summary>
        /// When true, completion goes through the quest confirm window and the reported acceptance
        /// comes from that window; otherwise completion reports accepted at once.
        /// </summary>
        private bool IsQuestActivator;
        private Camera DialogueCamera;
        private DialogueCharPlaceholder HeroPlacerholder;
        private DialogueCharPlaceholder AllyPlaceholder;
        private NpcSimpleController Npc;
        private GameObject Char;
        private bool AutoCameraMode;
        /// <summary>
        /// Captured in Init; restored when the engine is destroyed, and used for lines whose
        /// speaker has no other camera target.
        /// </summary>
        private Vector3 originalCameraPosition;
        private Quaternion originalCameraRotation;

        public delegate void DialogueCompletedDelegate(
            QuestInfo quest,
            QuestTaskInfo task,
            bool isQuestActivator,
            bool isAccepted
        );

        /// <summary>
        /// Raised once at the end: with isAccepted true for non-activator dialogues, or with the
        /// confirm window's answer for activators.
        /// </summary>
        public event DialogueCompletedDelegate DialogueCompleted;

        public Canvas canvas;
        public Transform PanelDialogueRight;
        public Image DialogueImgChar;
        public Text DialogueTxtCharName;
        public Text DialogueTxtLine;
        public Text txtButtonPause;
        public RectTransform blackBarTop;
        public RectTransform blackBarBottom;

        public GameNewQuestWindow WinQuestConfirm;
        /// <summary>
        /// Set when the confirm window is shown, so the transition handler reacts only to that
        /// window being hidden, and only once.
        /// </summary>
        private bool isWinQuestConfirmVisible;

        /// <summary>
        /// Index into Task.Lines of the line being shown; ContinueDialogue increments it before
        /// each new line.
        /// </summary>
        private int currentLineIdx;
        /// <summary>
        /// Tracks which state the pause button is in; the coroutines themselves are stopped and
        /// restarted by DialoguePauseClicked.
        /// </summary>
        private bool isPaused;
        private AudioSource sfx;

        public static DialoguesEngine GetInstance(
            GameObject parent,
            QuestInfo questInfo,
            QuestTaskInfo taskInfo,
            bool isQuestActivator,
            Camera dialogueCamera,
            DialogueCharPlaceholder heroPlacerholder,
            DialogueCharPlaceholder allyPlaceholder,
            NpcSimpleController npc,
            GameObject character,
            bool autoCameraMode
        )
        {
            // The prefab must carry a DialoguesEngine component with its UI references set,
            // because Init uses canvas, PanelDialogueRight and WinQuestConfirm directly.
            var prefab = Resources.Load("GameScene/DialoguesEngine") as GameObject;
            var obj = Instantiate(prefab, parent.transform);
            var eng = obj.GetComponent<DialoguesEngine>();
            eng.name = "DialoguesEngine";
            eng.gameObject.SetActive(true);
            // Init runs before the caller gets the instance, so StartDialogue can be called
            // straight away.
            eng.Init(questInfo, taskInfo, isQuestActivator, dialogueCamera, heroPlacerholder, allyPlaceholder, npc,
                character, autoCameraMode);
            return eng;
        }

        private void Init(
            QuestInfo quest,
            QuestTaskInfo task,
            bool isQuestActivator,
            Camera dialogueCamera,
            DialogueCharPlaceholder heroPlacerholder,
            DialogueCharPlaceholder allyPlaceholder,
            NpcSimpleController npc,
            GameObject character,
            bool autoCameraMode
        )
        {
            Quest = quest;
            Task = task;
            IsQuestActivator = isQuestActivator;
            DialogueCamera = dialogueCamera;
            HeroPlacerholder = heroPlacerholder;
            AllyPlaceholder = allyPlaceholder;
            Npc = npc;
            Char = character;
            AutoCameraMode = autoCameraMode;

            // Taken before any line moves the camera, so it is the pose DestroyEngine goes back
            // to.
            originalCameraPosition = dialogueCamera.transform.position;
            originalCameraRotation = dialogueCamera.transform.rotation;

            currentLineIdx = 0;
            isPaused = false;

            // The UI stays hidden until StartDialogue turns the canvas on and the first living
            // speaker turns the line panel on.
            canvas.gameObject.SetActive(false);
            PanelDialogueRight.gameObject.SetActive(false);
            // This listener is the only route to completion for activator dialogues, since it is
            // what notices the confirm window finishing its hide.
            WinQuestConfirm.onTransitionComplete.AddListener(WinQuestConfirm_TransitionCompleted);

            sfx = GameUtils.AddSfxSource(gameObject, 0.65f);

            // setup init sfx
            UIHelper.InitComponentSfx(gameObject);
        }

        public void StartDialogue()
        {
            canvas.gameObject.SetActive(true);
            StartCoroutine(DisplayCurrentLine(BASE_START_DELAY));
        }

        /// <summary>
        /// Reads Task.Lines at currentLineIdx with no bounds check, so the list must hold at least
        /// one line when the dialogue starts. A line whose speaker QuestsHelper reports as not
        /// alive is passed over after 0.1 seconds, with no change to the UI or the camera.
        /// </summary>
        private IEnumerator DisplayCurrentLine(float delay)
        {
            yield return new WaitForSeconds(delay);
            var currentLine = Task.Lines[currentLineIdx];

            if (QuestsHelper.IsCharAlive(currentLine))
            {
                PanelDialogueRight.gameObject.SetActive(true);

                DialogueTxtCharName.text = QuestsHelper.GetCharName(currentLine);
                DialogueTxtLine.text = currentLine.LineText;

                // position camera on character
                PositionCameraOnCharacter(currentLine.CharId);

                // Lines spoken by the hero or ally ids are not forwarded to the NPC; every other
                // speaker's line is, together with its index, when an NPC was given.
                if (currentLine.CharId == "CHS0"
                    || currentLine.CharId == "CHS1"
                   )
                {
                }
                else if (Npc != null) Npc.DialogueLineStarted(Quest, Task, currentLine, currentLineIdx);

                GameUtils.PlaySfx(sfx, "Game/DialogueOpen");

                // context dependent delay time
                var delayTime = GetDialogLineDelay(currentLine.LineText);
                // Started as its own coroutine, so StopAllCoroutines in pause or skip cancels this
                // pending advance.
                StartCoroutine(ContinueDialogue(delayTime));
            }
            else
            {
                StartCoroutine(ContinueDialogue(0.1f));
            }
        }

        /// <summary>
        /// Also started by the pause and skip handlers. Advancing past the last index ends the
        /// dialogue: with 3 lines, the call that raises the index to 3 calls
        /// HandleDialogueCompleted.
        /// </summary>
        public IEnumerator ContinueDialogue(float delay)
        {
            yield return new WaitForSeconds(delay);

            currentLineIdx++;

            if (currentLineIdx < Task.Lines.Count)
            {
                StartCoroutine(DisplayCurrentLine(0));
            }
            else
            {
                // finish dialogue if no lines ahead and check quest window
                HandleDialogueCompleted();
            }
        }

        /// <summary>
        /// For the hero and ally ids the order is their placeholder camera pose, then auto
        /// placement on the scene's controller in AutoCameraMode; otherwise the camera stays where
        /// it is. Any other speaker gets auto placement on Char in auto mode, or else the original
        /// pose from Init.
        /// </summary>
        private void PositionCameraOnCharacter(string charId)
        {
            if (charId == "CHS0")
            {
                // hero
                if (HeroPlacerholder != null && HeroPlacerholder.DialogueCamera != null)
                {
                    DialogueCamera.transform.position = HeroPlacerholder.DialogueCamera.transform.position;
                    DialogueCamera.transform.rotation = HeroPlacerholder.DialogueCamera.transform.rotation;
                }
                else if (AutoCameraMode && GameScene.Instance.heroController != null)
                {
                    LevelHelper.PlaceCameraOnChar(DialogueCamera, GameScene.Instance.heroController);
                }
            }
            else if (charId == "CHS1")
            {
                // ally

                if (AllyPlaceholder != null && AllyPlaceholder.DialogueCamera != null)
                {
                    if (AllyPlaceholder != null)
                    {
                        DialogueCamera.transform.position = AllyPlaceholder.DialogueCamera.transform.position;
                        DialogueCamera.transform.rotation = AllyPlaceholder.DialogueCamera.transform.rotation;
                    }
                }
                else if (AutoCameraMode && GameScene.Instance.allyController != null)
                {
                    LevelHelper.PlaceCameraOnChar(DialogueCamera, GameScene.Instance.allyController);
                }
            }
            else if (AutoCameraMode && Char != null)
            {
                LevelHelper.PlaceCameraOnChar(DialogueCamera, Char);
            }
            else
            {
                DialogueCamera.transform.position = originalCameraPosition;
                DialogueCamera.transform.rotation = originalCameraRotation;
            }
        }

        /// <summary>
        /// Hides the line panel, then either opens the confirm window and pauses the game, leaving
        /// teardown to WinQuestConfirm_TransitionCompleted, or reports acceptance and tears down at
        /// once.
        /// </summary>
        private void HandleDialogueCompleted()
        {
            PanelDialogueRight.gameObject.SetActive(false);

            if (IsQuestActivator)
            {
                WinQuestConfirm.gameObject.SetActive(true);
                WinQuestConfirm.Show(Quest, Task);
                isWinQuestConfirmVisible = true;
                GameUtils.PlaySfx(sfx, "Game/QuestDialogOpen");

                GameScene.Instance.SetGamePaused(true);
            }
            else
            {
                if (DialogueCompleted != null)
                    DialogueCompleted(Quest, Task, IsQuestActivator, true);

                DestroyEngine();
            }
        }

        // When visual state is completed from DialogueEngine (normal mode)
        public void WinQuestConfirm_TransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            // Other visual states, and hides before Show, are ignored; clearing the flag first
            // stops a second Hidden event from reporting twice.
            if (isWinQuestConfirmVisible && state == UIWindow.VisualState.Hidden)
            {
                isWinQuestConfirmVisible = false;
                GameScene.Instance.SetGamePaused(false);

                if (DialogueCompleted != null)
                    DialogueCompleted(Quest, Task, IsQuestActivator, WinQuestConfirm.IsAccepted);

                DestroyEngine();
            }
        }

        /// <summary>
        /// Puts the camera back to the pose captured in Init before destroying this object; any
        /// exception is logged through LogHelper and not rethrown.
        /// </summary>
        private void DestroyEngine()
        {
            try
            {
                DialogueCamera.transform.position = originalCameraPosition;
                DialogueCamera.transform.rotation = originalCameraRotation;
                Destroy(gameObject);
            }
            catch (Exception e1)
            {
                LogHelper.LogDebug("Error: " + e1);
            }
        }

        /// <summary>
        /// Cancels whatever is pending and clears a paused state, then advances to the next line
        /// after 0.05 seconds; the current line is not shown again.
        /// </summary>
        public void DialogueSkipClicked()
        {
            StopAllCoroutines();
            isPaused = false;
            if (txtButtonPause != null) txtButtonPause.text = XRes.GetString("stdpause");
            StartCoroutine(ContinueDialogue(0.05f));
        }

        /// <summary>
        /// Pausing cancels the pending advance, so the current line stays on screen. Resuming does
        /// not restart that line's delay but moves to the next line after 0.05 seconds.
        /// </summary>
        public void DialoguePauseClicked()
        {
            if (!isPaused)
            {
                StopAllCoroutines();
                isPaused = true;
                if (txtButtonPause != null) txtButtonPause.text = XRes.GetString("stdresume");
            }
            else
            {
                isPaused = false;
                StartCoroutine(ContinueDialogue(0.05f));
                if (txtButtonPause != null) txtButtonPause.text = XRes.GetString("stdpause");
            }
        }

        /// <summary>
        /// Ends at once without showing the remaining lines; for a quest activator the confirm
        /// window still opens.
        /// </summary>
        public void CloseDialogue()
        {
            StopAllCoroutines();
            HandleDialogueCompleted();
        }

        public bool IsConfirmDialogOpen()
        {
            // Reports false when no confirm window is assigned.
            return WinQuestConfirm != null ? WinQuestConfirm.IsOpen : false;
        }

        /// <summary>
        /// Delegates to the window's QuestConfirmAcceptClicked; reporting and teardown still happen
        /// in WinQuestConfirm_TransitionCompleted once the window reports Hidden.
        /// </summary>
        public void AutoAcceptQuest()
        {
            WinQuestConfirm.QuestConfirmAcceptClicked();
        }

        private float GetDialogLineDelay(string line)
        {
            if (!string.IsNullOrEmpty(line))
            {
                if (line.Length >= 120)
                    return 7.5f;
                if (line.Length >= 105)
                    return 6.5f;
                if (line.Length >= 90)
                    return 6f;
                if (line.Length >= 70)
                    return 5.5f;
                if (line.Length >= 50)
                    return 5f;
            }

            return 3.5f;
        }
    }
}
