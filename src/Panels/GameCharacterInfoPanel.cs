/*
 * Keeps a hero or ally HUD panel in step with the live character every frame. Update takes
 * XQContext.Hero, or XQContext.Ally when IsAlly is set, and compares each shown value with the
 * last one cached in the curr fields. Only changed values are pushed to the GameFillableBar fields
 * and the level text. The hero panel shows level and progress within the current level on the XP
 * bar. The ally panel instead uses the XP bar's alternate background and the level text for a
 * respawn countdown. CharsInfoUpdated clears firstUpdateCompleted so the next frame redraws
 * everything, whatever the caches hold.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameCharacterInfoPanel : BaseUI
    {
        public GameFillableBar hpBar;
        public GameFillableBar mpBar;
        public GameFillableBar xpBar;
        public Text txtLevel;
        public Image bgImage;

        /// <summary>
        /// Chooses the ally branch: level/XP display is replaced by death status and respawn
        /// countdown.
        /// </summary>
        public bool IsAlly = false;

        /// <summary>
        /// While false, every comparison below is bypassed so all widgets are redrawn; the caches
        /// start at -1 for the same reason.
        /// </summary>
        private bool firstUpdateCompleted = false;
        private int currMp = -1;
        private int currHp = -1;
        private long currXp = -1;
        private int currLevel = -1;
        private int currDeathTime = -1;
        private XQConsts.CharStatuses currStatus = XQConsts.CharStatuses.Undefined;



        /// <summary>
        /// Call after the hero or ally is replaced, since a new character can have the same HP or
        /// level as the cached values and would otherwise not be redrawn.
        /// </summary>
        public void CharsInfoUpdated()
        {
            this.firstUpdateCompleted = false;
        }

        private void Update()
        {
            try
            {
                LevelCharacter chr = XQContext.Hero;
                // When the ally panel has no ally, chr is null and nothing is drawn or cached.
                if (this.IsAlly) chr = XQContext.Ally;

                if (chr != null)
                {
                    // hp
                    if (chr.HPCurrent != this.currHp || !this.firstUpdateCompleted)
                    {
                        this.hpBar.SetValue(chr.HPCurrent, chr.GetMaxHealthPoints());
                        this.currHp = chr.HPCurrent;
                    }

                    // mp
                    if (chr.MPCurrent != this.currMp || !this.firstUpdateCompleted)
                    {
                        this.mpBar.SetValue(chr.MPCurrent, chr.GetMaxMagicPoints());
                        this.currMp = chr.MPCurrent;
                    }

                    // xp
                    if (!this.IsAlly)
                    {
                        if (chr.CharLevel != this.currLevel || !this.firstUpdateCompleted)
                        {
                            this.txtLevel.text = chr.CharLevel.ToString();
                            this.currLevel = chr.CharLevel;
                        }

                        // Only reached on the hero panel, where chr is already the hero; the Hero
                        // type is needed for the XP properties.
                        Hero h = XQContext.Hero;
                        if (h.CurrentXP != this.currXp || !this.firstUpdateCompleted)
                        {
                            // The bar shows XP earned inside the current level, e.g. CurrentXP
                            // 1500, StartLevelRequiredXP 1000, NextLevelRequiredXP 2000 gives
                            // 500/1000, half full; the long values are narrowed to int for
                            // SetValue.
                            this.xpBar.SetValue((int)(h.CurrentXP - h.StartLevelRequiredXP), (int)(h.NextLevelRequiredXP - h.StartLevelRequiredXP));
                            this.currXp = h.CurrentXP;
                        }
                    }
                    else
                    {
                        if (chr.Status != this.currStatus || !this.firstUpdateCompleted)
                        {
                            // The alternate background is shown while the ally is dead. On any
                            // status change the level text is emptied and given a dark red colour;
                            // it stays empty after a revival.
                            this.xpBar.SetAlternateBg(chr.Status == XQConsts.CharStatuses.Dead);
                            this.currStatus = chr.Status;
                            this.txtLevel.text = string.Empty;
                            this.txtLevel.color = new Color32(60, 20, 20, 255);
                        }
                        if (chr.Status == XQConsts.CharStatuses.Dead)
                        {
                            // Respawning
                            int respawnTime = Convert.ToInt32(chr.DeathTimer + 0.49f);
                            // The countdown is DeathTimer plus 0.49, rounded by Convert.ToInt32,
                            // so 2.3 seconds left shows 3 and 2.0 shows 2. The text changes only
                            // when that whole number changes.
                            if (respawnTime != this.currDeathTime || !this.firstUpdateCompleted)
                            {
                                this.txtLevel.text = respawnTime.ToString();
                                this.currDeathTime = respawnTime;
                            }
                        }
                    }
                    
                    // Set only once a character exists, so forced redraws keep happening every
                    // frame until one does.
                    this.firstUpdateCompleted = true;
                }
            }
            catch (Exception exc)
            {
                // Any error is logged and swallowed, so the panel keeps trying on the next frame.
                LogHelper.LogDebug("Error: " + exc);
            }
        }

        /// <summary>
        /// The icon is loaded from Resources at a path built from the ally type. If no sprite is
        /// found, the current background sprite is kept and a warning is logged.
        /// </summary>
        public void InitializeAlly(Ally ally)
        {
            string iconName = "Allies/icons/" + ally.AllyType + "_bar_icon";
            Sprite icon = Resources.Load<Sprite>(iconName);
            if (icon != null)
            {
                this.bgImage.sprite = icon;
            }
            else
                LogHelper.LogDebug("WARNING! Ally icon not found for " + ally.AllyType);
        }
    }
}
