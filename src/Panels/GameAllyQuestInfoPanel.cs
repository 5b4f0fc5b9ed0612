/*
 * Shows an ally's HP and MP bars with its type icon, loaded from Resources by ally type in
 * Initialize. Update redraws each bar only when its value differs from the last one drawn, or when
 * CharsInfoUpdated has cleared firstUpdateCompleted to force one full redraw of both bars. Nothing
 * is drawn until Initialize sets the ally.
 */
using System;
using UnityEngine;

using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameAllyQuestInfoPanel : BaseUI
    {
        public GameFillableBar hpBar;
        public GameFillableBar mpBar;
        public UnityEngine.UI.Image bgImage;
        bool firstUpdateCompleted;
        int currMp;
        int currHp;
        private Ally ally;

        public void CharsInfoUpdated()
        {
            firstUpdateCompleted = false;
        }

        public void Initialize(Ally ally)
        {
            this.ally = ally;
            bgImage.sprite = Resources.Load<Sprite>("Allies/icons/" + ally.AllyType + "_bar_icon");
        }

        void Update()
        {
            try
            {
                if (ally != null)
                {

                    if (ally.HPCurrent != currHp || !firstUpdateCompleted)
                    {
                        hpBar.SetValue(ally.HPCurrent, ally.GetMaxHealthPoints());
                        currHp = ally.HPCurrent;
                    }
                    if (ally.MPCurrent != currMp || !firstUpdateCompleted)
                    {
                        mpBar.SetValue(ally.MPCurrent, ally.GetMaxMagicPoints());
                        currMp = ally.MPCurrent;
                    }

                    firstUpdateCompleted = true;

                }
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogDebug("Error: " + ex);
            }
        }
    }
}
