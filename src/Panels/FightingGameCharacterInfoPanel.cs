/*
 * Keeps a fill bar in step with a fighter's hit points, redrawing it only in frames where the HP
 * value has changed since the last redraw. Init must supply the character before anything is
 * shown.
 */
using System;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class FightingGameCharacterInfoPanel : BaseUI
    {
        public GameFillableBar hpBar;
        public bool IsEnemy; // init in the unity editor

        private FightingBaseController character;
        /// <summary>
        /// Starts at 0, so the first redraw happens once the character's HP differs from 0.
        /// </summary>
        private int currHp;

        public void Init(FightingBaseController character)
        {
            this.character = character;
        }
        
        void Update() 
        {
            try
            {
                if (character != null && character.HPCurrent != currHp)
                {
                    hpBar.SetValue(character.HPCurrent, character.HPMax);
                    currHp = character.HPCurrent;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex.ToString());
            }
        }
    }
}
