/*
 * Plays a get-ready message followed by a numeric countdown, then raises CountdownCompleted.
 */
using Language = Zenvodor.XQuestARPG1.Engine.Language;
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HorseGameIntroCanvas : BaseUI
    {
        public event Action CountdownCompleted;

        public Canvas introCavas;
        public Text txtIntro;

        private int countdown;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            countdown = 3;

            SetText(txtIntro, Language.XRes.GetString("gameGetReady"));
            FadeIn(txtIntro, 1f);
            // After 1.5 seconds CountDown shows 3, then reschedules itself every 0.6 seconds to
            // show 2, 1 and 0. Once 0 is shown, countdown drops to -1 and the event fires in the
            // same step, about 3.3 seconds after Start.
            StartPausableCoroutine(CountDown(1.5f));
        }

        private IEnumerator CountDown(float delay)
        {
            yield return new WaitForSeconds(delay);

            SetText(txtIntro, countdown.ToString());
            FadeIn(txtIntro, 0.3f);

            countdown--;
            if (countdown < 0) CountdownComplete();
            else
            {
                StartPausableCoroutine(CountDown(0.6f));
            }
        }

        private void CountdownComplete()
        {
            if (CountdownCompleted != null) CountdownCompleted();
        }
    }
}
