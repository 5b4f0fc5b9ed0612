/*
 * Plays the pre-fight intro: a localized get-ready line fades in, a countdown follows, and
 * CountdownCompleted is raised at the end. Start kicks off the first step, and each CountDown step
 * schedules the next with a pausable coroutine.
 */
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class FightingGameIntroCanvas : BaseUI
    {
        public event Action CountdownCompleted;
        public Canvas introCavas; // init in unity editor
        public Text txtIntro; // init in unity editor

        private int countdown;

        private void Awake()
        {
        }
        private void Start()
        {
            // Starting value for the numbers shown after the get-ready line.
            countdown = 3;
            SetText(txtIntro, XRes.GetString("gameGetReady"));
            FadeIn(txtIntro, 1.0f);
            StartPausableCoroutine(CountDown(2.5f));
        }

        /// <summary>
        /// With countdown starting at 3, the text reads 3, 2, 1 and then 0, after 2.5, 3.6, 4.7 and
        /// 5.8 seconds. The event fires right after 0 is shown, when countdown drops to -1.
        /// </summary>
        private IEnumerator CountDown(float delay)
        {
            yield return new WaitForSeconds(delay);
            SetText(txtIntro, countdown.ToString());
            FadeIn(txtIntro, 0.3f);
            countdown--;
            if (countdown < 0)
            {
                CountdownComplete();
            }
            else
            {
                StartPausableCoroutine(CountDown(1.1f));
            }
        }

        private void CountdownComplete()
        {
            if (CountdownCompleted != null)
            {
                CountdownCompleted();
            }
        }
    }
}
