/*
 * Shows a countdown that, once activated, ticks down each frame while the game is in its normal
 * status and raises TimerExpired when it reaches zero. Each time the displayed whole number
 * changes, the text is updated and briefly pulsed. If the game scene leaves its normal status
 * while time remains, the panel stops and hides itself without raising the event.
 */
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class AutoReturnToBasePanel : BaseUI
    {
        public event Action TimerExpired;

        public Text txtTimer;

        private float currentTime;
        private int currentTimeDisplay;
        
        /// <summary>
        /// Shows the panel and sets the remaining time; Update does nothing once currentTime is 0
        /// or below.
        /// </summary>
        public void Activate(float seconds)
        {
            gameObject.SetActive(true);
            currentTime = seconds;
        }
        
        /// <summary>
        /// Grows the timer text to 1.2 scale over 0.2 seconds, then shrinks it back to 1 over
        /// another 0.2 seconds.
        /// </summary>
        IEnumerator ScaleTimer()
        {
            LeanTween.scale(txtTimer.rectTransform, new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
            
            yield return new WaitForSeconds(0.2f);
            LeanTween.scale(txtTimer.rectTransform, new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
        }

	    private void Update()
	    {
            UpdateTimer();
	    }

	    private void UpdateTimer()
        {
            try
            {
                if (currentTime > 0)
                {
                    if (GameScene.Instance != null && GameScene.Instance.GameStatus != GameScene.GameStatuses.Normal)
                    {
                        StopTimer();
                        return;
                    }

                    currentTime -= Time.deltaTime;
                    // Adding 0.49 before rounding makes most fractional values show the next whole
                    // second up: 2.3 seconds left becomes 2.79 and displays 3.
                    int iTimeRounded = (Convert.ToInt32(currentTime + 0.49f));
                    if (iTimeRounded != currentTimeDisplay)
                    {
                        currentTimeDisplay = iTimeRounded;
                        txtTimer.text = currentTimeDisplay.ToString();
                        StartPausableCoroutine(ScaleTimer());
                    }
                    // Expiry fires once, because currentTime is then 0 and the outer check skips
                    // later frames until Activate is called again.
                    if (currentTime <= 0)
                    {
                        // Timer display update
                        currentTime = 0;
                        currentTimeDisplay = 0;
                        txtTimer.text = "0";
                        
                        if (TimerExpired != null)
                        {
                            TimerExpired.Invoke();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex.ToString());
            }
        }

        private void StopTimer()
        {
            currentTime = 0;
            gameObject.SetActive(false);
        }
    }
}
