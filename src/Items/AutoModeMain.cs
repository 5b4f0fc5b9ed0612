/*
 * Each frame, puts Time.timeScale back to the auto-mode scale if anything has changed it.
 */
using Zenvodor.XQuestARPG1.Common;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items
{
    public class AutoModeMain : MonoBehaviour
    {
        private void Update()
        {
            if (Time.timeScale != XQConsts.AUTOMODE_TIME_SCALE)
            {
                Time.timeScale = XQConsts.AUTOMODE_TIME_SCALE;
            }
        }
    }
}
