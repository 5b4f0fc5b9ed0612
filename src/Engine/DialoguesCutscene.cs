/*
 * Shows one cutscene dialogue line from XQContext.CutsceneDialogueTask for a set duration, then
 * destroys itself. GetInstance builds it and Init hides it. DisplayDialogueLine shows the line and
 * starts the timer, and Update counts scaled time until the line closes. The pause and skip
 * buttons change the global Time.timeScale, which both stalls or speeds this timer and affects the
 * rest of the game.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Engine
{
    public class DialoguesCutscene : MonoBehaviour
    {

        public Canvas canvas;

        public Transform PanelDialogueRight;

        public Image DialogueImgChar;
        public Text DialogueTxtCharName;
        public Text DialogueTxtLine;
        public Button btnPause; public Button btnSkip;
        public Text txtButtonPause;

        public RectTransform blackBarTop;
        public RectTransform blackBarBottom;

        private bool isPaused;
        private bool isOpen;
        private bool isSkipping;
        private float duration;
        private float currentDisplayTime;

        /// <summary>
        /// AUDIO STUFF
        /// </summary>
        private AudioSource sfx;

        /// <summary>
        /// Loads the prefab, places it under parent and runs Init, so callers get a hidden dialogue
        /// that is ready for DisplayDialogueLine.
        /// </summary>
        public static DialoguesCutscene GetInstance(GameObject parent)
        {
            GameObject pref = Resources.Load("GameScene/DialoguesCutscene") as GameObject;
            DialoguesCutscene dia = Instantiate(pref, parent.transform).GetComponent<DialoguesCutscene>();
            dia.gameObject.SetActive(true);

            dia.Init();

            return dia;
        }
        /// <summary>
        /// Keeps everything hidden and the timer idle until a line is displayed.
        /// </summary>
        private void Init()
        {
            canvas.gameObject.SetActive(false);
            PanelDialogueRight.gameObject.SetActive(false);

            isOpen = false; isSkipping = false; isPaused = false;
            currentDisplayTime = 0;

            sfx = GameUtils.AddSfxSource(this.gameObject, 0.65f);
        }
        public void DisplayDialogueLine(int lineIdx, float duration)
        {
            try
            {
                this.duration = duration;

                // Without a task nothing opens, so Update never closes or destroys this object.
                if (XQContext.CutsceneDialogueTask != null && XQContext.CutsceneDialogueTask.Info != null)
                {
                    Domain.Quests.QuestTaskInfo task = XQContext.CutsceneDialogueTask.Info;

                    canvas.gameObject.SetActive(true);
                    PanelDialogueRight.gameObject.SetActive(true);
                    // Each call restarts the timer and clears any skip or pause state, so showing
                    // a new line gives it the full duration.
                    isOpen = true; isPaused = false; isSkipping = false;

                    currentDisplayTime = 0;

                    // A line index past the end shows blank text but still stays open for the
                    // duration. A negative index throws inside the try block after isOpen is set,
                    // so the catch logs the error and the blank panel still closes on time.
                    if (lineIdx < task.Lines.Count)
                    {
                        Domain.Quests.QuestDialogueLine l = task.Lines[lineIdx];
                        DialogueTxtCharName.text = QuestsHelper.GetCharName(l);
                        DialogueTxtLine.text = l.LineText;
                    }
                    else
                    {
                        DialogueTxtCharName.text = string.Empty;
                        DialogueTxtLine.text = string.Empty;

                        LogHelper.LogDebug("ERROR! LINE IDX: " + lineIdx + " IS BIGGER THAN LINES COUNT FOR THIS DIALOGUE: " + task.Lines.Count);
                    }

                    GameUtils.PlaySfx(sfx, "Game/DialogueOpen");
                }
                else
                {
                    Debug.LogError("XQContext.CutsceneDialogueTask has not been set before the cutscene started!");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("Dialogue error: " + e);
            }
        }

        void Update()
        {
            if (isOpen)
            {
                currentDisplayTime += Time.deltaTime;
                // Time.deltaTime is zero while paused, so a paused line never closes. At a time
                // scale of 15, a 4 second line closes in about 0.27 real seconds.
                if (currentDisplayTime > duration)
                {
                    if (isSkipping)
                    {
                        // Restores normal speed that the skip raised. Otherwise the whole game
                        // would keep running fifteen times faster after the cutscene.
                        Time.timeScale = 1;
                    }
                    isOpen = false;
                    Destroy(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Button presses
        /// </summary>
        public void ButtonPauseClicked()
        {
            if (!isPaused)
            {
                isPaused = true;
                // Freezes all scaled time, which includes this dialogue's own timer.
                Time.timeScale = 0;

                if (txtButtonPause != null)
                {
                    // While paused, the button label reads as resume, and it switches back on the
                    // next click.
                    txtButtonPause.text = XRes.GetString("stdresume");
                }
            }
            else
            {
                isPaused = false;
                Time.timeScale = 1;

                if (txtButtonPause != null)
                {
                    txtButtonPause.text = XRes.GetString("stdpause");
                }
            }
        }
        /// <summary>
        /// Works only once per line. The pause toggle is undone first so that a time scale of 0 is
        /// not left behind. Both buttons are then hidden so that neither can change the time scale
        /// again until the line closes.
        /// </summary>
        public void ButtonSkipClicked()
        {
            if (!isSkipping)
            {
                //Unpause
                if (isPaused)
                {
                    this.ButtonPauseClicked();
                }

                isSkipping = true;
                Time.timeScale = 15;

                //Disappear buttons
                if (btnPause != null) { btnPause.gameObject.SetActive(false); }
                if (btnSkip != null) { btnSkip.gameObject.SetActive(false); }
            }
        }
    }
}
