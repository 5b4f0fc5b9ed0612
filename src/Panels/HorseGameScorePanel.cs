/*
 * Shows the horse game score and plays a short zoom pulse on request. SetScore records a changed
 * value, and each frame Update writes it with grouped digits and steps the text scale toward its
 * target.
 */
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HorseGameScorePanel : BaseUI
    {
        private const float SCALE_ON_CHANGE = 1.4f;
        private const float SCALE_CHANGE_BY_TIME = 4.0f;    // Scale change for 1 second

        public Text txtScore;
        /// <summary>
        /// Starts at -1 so the first SetScore call counts as a change, even when the score is 0.
        /// </summary>
        private int currentScore = -1;
        private bool requestUpdate;

        private float scaleCurrent;
        private float scaleRequested;

        public void RequestZoom()
        {
            scaleCurrent = 1.0f;
            scaleRequested = SCALE_ON_CHANGE;
        }

        public void SetScore(int value)
        {
            if (currentScore != value)
            {
                currentScore = value;
                requestUpdate = true;
            }
        }

        void Start()
        {
            scaleCurrent = 1.0f;
            scaleRequested = scaleCurrent;
        }

        // Update is called once per frame
        void Update()
        {
            try
            {
                if (requestUpdate)
                {
                    txtScore.text = currentScore.ToString("#,##0");
                }

                // In the growing phase, once the scale reaches the target, the target is reset to
                // 1 so later frames take the shrinking branch. At 4 units per second, a pulse from
                // 1.0 to 1.4 takes about 0.1 seconds each way.
                if (scaleRequested > scaleCurrent)
                {
                    scaleCurrent += SCALE_CHANGE_BY_TIME * Time.deltaTime;
                    if (scaleCurrent >= scaleRequested) scaleRequested = 1.0f;
                    txtScore.transform.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
                }
                else if (scaleRequested < scaleCurrent)
                {
                    scaleCurrent -= SCALE_CHANGE_BY_TIME * Time.deltaTime;
                    // Clamps so the scale settles exactly on the target instead of overshooting.
                    if (scaleCurrent <= scaleRequested) scaleCurrent = scaleRequested;
                    txtScore.transform.localScale = new Vector3(scaleCurrent, scaleCurrent, scaleCurrent);
                }
            }
            catch (Exception ex) { LogHelper.LogDebug("Error: " + ex.ToString()); }
        }
    }
}
