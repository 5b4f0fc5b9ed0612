/*
 * Shows the active quest task in one of three sub-panels chosen by task type (text only, counter
 * or time limit), plus a title that slides in and later fades out. LoadActiveTask fills everything
 * from XQContext.ActiveTask and hides the whole panel when there is no task. Counter progress is
 * pushed in from outside through UpdateCount. Time-limit tasks count down in Update and raise
 * TimerExpired once on reaching zero, while ResetTimer and HideTimer restart or stop that
 * countdown without reloading the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameActiveTaskInfoPanel : BaseUI
    {
        public GameObject pnlTextOnly;
        public GameObject pnlCounter;
        public GameObject pnlTimer;

        public Text txtTitle;
        public Text textTxtTaskDesc;
        public Image counterImgTask;
        public Text counterTxtTaskDesc;
        public Text counterTxtCount;
        public Text timerTxtTaskDesc;
        public Text timerTxtTime;

        public event Action TimerExpired;

        void InitUI()
        {
            txtTitle.text = XRes.GetString("gameNewTask");
        }

        public void LoadActiveTask()
        {
            InitUI();
            LoadTaskUI();
        }

        private void LoadTaskUI()
        {

            try
            {
                // Cleared first so a countdown left over from a previous time-limit task stops
                // when the new task is of another type.
                isTaskTimer = false;
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.Info != null)
                {
                    gameObject.SetActive(true);

                    var task = XQContext.ActiveTask.Info;

                    pnlTextOnly.SetActive(task.TaskType == XQConsts.QuestTaskTypes.Normal);
                    pnlCounter.SetActive(task.TaskType == XQConsts.QuestTaskTypes.Counter);
                    pnlTimer.SetActive(task.TaskType == XQConsts.QuestTaskTypes.TimeLimit);
                    if (task.TaskType == XQConsts.QuestTaskTypes.Normal)
                    {
                        textTxtTaskDesc.text = task.GetTaskDescription();
                    }
                    else if (task.TaskType == XQConsts.QuestTaskTypes.Counter)
                    {
                        counterTxtTaskDesc.text = task.GetTaskDescription();
                        // The item icon appears only when the task names an item type and a sprite
                        // is found for it; otherwise the image is hidden.
                        if (task.ValueItemType != XQConsts.ItemCardTypes.None)
                        {
                            GameCardItem item = new GameCardItem(task.ValueItemType);
                            counterImgTask.sprite = LevelPrefabs.GetItemIcon(item);
                            counterImgTask.gameObject.SetActive(true);
                            
                            if (counterImgTask.sprite == null)
                            {
                                counterImgTask.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            counterImgTask.gameObject.SetActive(false);
                        }
                        // The initial count is written without the scale pulse.
                        UpdateCount(true);
                    }
                    else if (task.TaskType == XQConsts.QuestTaskTypes.TimeLimit)
                    {
                        timerTxtTaskDesc.text = task.GetTaskDescription();
                        currentTime = task.TimeLimit;
                        isTaskTimer = true;
                    }
                    FadeInTitle();
                }
                else
                {
                    gameObject.SetActive(false);
                }

            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex);
            }

        }

        void FadeInTitle()
        {
            txtTitle.gameObject.SetActive(true);
            FadeIn(txtTitle);

            Vector3 pos = txtTitle.transform.localPosition;
            // The first x position is captured once, so repeated loads restart from the same spot
            // even after FadeOutTitle has slid the title to x -500.
            if (!titleStartX.HasValue)
            {
                titleStartX = pos.x;
            }
            pos.x = titleStartX.Value;
            // The title starts 50 units below its current local y and is tweened to local y 50
            // with an overshooting ease.
            pos.y = pos.y - 50;
            txtTitle.transform.localPosition = pos;

            LeanTween.moveLocalY(txtTitle.gameObject, 50, 0.7f).setEaseOutBack();
            StopAllCoroutines();
            StartPausableCoroutine(FadeOutTitle());
        }

        private float? titleStartX;

        IEnumerator FadeOutTitle()
        {
            // The title stays for 4 seconds, then fades and slides left over 0.7 seconds, and is
            // deactivated 2 seconds later.
            yield return new WaitForSeconds(4f);

            FadeOut(txtTitle);
            LeanTween.moveLocalX(txtTitle.gameObject, -500, 0.7f);

            yield return new WaitForSeconds(2f);
            txtTitle.gameObject.SetActive(false);
        }

        public void UpdateCount(bool skipEffect = false)
        {
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.Info != null)
            {
                // Displays progress as "current/target", such as "3/10"; without skipEffect the
                // text pulses to 1.4× and back.
                counterTxtCount.text = XQContext.ActiveTask.CurrentQuantity + "/" + XQContext.ActiveTask.Info.ValueQuantity;
                if (!skipEffect)
                {
                    StartPausableCoroutine(ScaleCounter());
                }
            }
        }

        IEnumerator ScaleCounter()
        {
            LeanTween.scale(counterTxtCount.rectTransform, new Vector3(1.4f, 1.4f, 1.4f), 0.3f);
            yield return new WaitForSeconds(0.3f);
            LeanTween.scale(counterTxtCount.rectTransform, new Vector3(1f, 1f, 1f), 0.2f);
        }

        IEnumerator ScaleTimer()
        {
            LeanTween.scale(timerTxtTime.rectTransform, new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
            yield return new WaitForSeconds(0.2f);
            LeanTween.scale(timerTxtTime.rectTransform, new Vector3(1f, 1f, 1f), 0.2f);
        }

        bool isTaskTimer;

        private float currentTime;
        private int currentTimeDisplay;

        void Update()
        {
            if (isTaskTimer)
            {
                UpdateTimer();
            }
        }

        void UpdateTimer()
        {
            if (currentTime > 0f)
            {
                currentTime -= Time.deltaTime;

                // Convert.ToInt32 rounds to nearest, so adding 0.49 mostly rounds up: 4.3 becomes
                // 4.79 and shows 5, while 4.0 becomes 4.49 and shows 4. The text and the pulse
                // change only when this whole number changes.
                int timerDisplay = Convert.ToInt32(currentTime + 0.49f);
                if (timerDisplay != currentTimeDisplay)
                {
                    currentTimeDisplay = timerDisplay;
                    timerTxtTime.text = currentTimeDisplay + "";
                    StartPausableCoroutine(ScaleTimer());
                }

                // Clamped to 0, so the currentTime > 0 guard blocks further passes and
                // TimerExpired is raised only once per countdown.
                if (currentTime <= 0f)
                {
                    currentTime = 0;
                    currentTimeDisplay = 0;
                    timerTxtTime.text = "0";
                    if (TimerExpired != null)
                    {
                        TimerExpired();
                    }
                }
            }
        }

        /// <summary>
        /// Only time-limit tasks restart, and they restart from the full TimeLimit; other task
        /// types leave the timer as it is.
        /// </summary>
        public void ResetTimer()
        {
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.Info != null)
            {
                var task = XQContext.ActiveTask.Info;
                if (task.TaskType == XQConsts.QuestTaskTypes.TimeLimit)
                {
                    currentTime = task.TimeLimit;
                    isTaskTimer = true;
                }
            }
        }

        /// <summary>
        /// Stops the countdown and blanks the text without raising TimerExpired.
        /// </summary>
        public void HideTimer()
        {
            isTaskTimer = false;
            currentTime = 0f;
            currentTimeDisplay = 0;
            timerTxtTime.text = string.Empty;
        }
    }
}
