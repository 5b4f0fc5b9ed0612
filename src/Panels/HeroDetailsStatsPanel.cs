/*
 * Wraps a CharStatsPanel for the hero details screen: it passes the hero, name changes and refresh
 * requests down, and re-raises the inner panel's equipment-updated event to its own listeners.
 */
using System;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HeroDetailsStatsPanel : BaseUI
    {
        public CharStatsPanel statsPanel;

        public event HeroEquipmentUpdatedDelegate HeroEquipmentUpdated;
        public delegate void HeroEquipmentUpdatedDelegate();

        private Hero currentHero;

        private void Awake()
        {
            statsPanel.HeroEquipmentUpdated += StatsPanel_HeroEquipmentUpdated;
        }

        private void StatsPanel_HeroEquipmentUpdated()
        {
            // With no subscribers, the event is not raised.
            if (HeroEquipmentUpdated != null)
            {
                HeroEquipmentUpdated();
            }
        }

        public void SetCurrentHero(Hero hero)
        {
            try
            {
                currentHero = hero;
                statsPanel.SetCurrentCharacter(hero);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        public void UpdateHeroName(string newCharName)
        {
            statsPanel.UpdateHeroName(newCharName);
        }

        public void RefreshData()
        {
            try
            {
                // Reloads stats for the hero given earlier through SetCurrentHero; failures are
                // logged, not thrown.
                statsPanel.LoadCharStats();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }
    }
}
