/*
 * Runs the hero management screen, where the current hero's stats, equipment, spells and quests
 * are shown on four tabs. Start takes XQContext.Hero, clears its EditStats, records its max and
 * current HP/MP, applies any pending respec, and then builds the UI and picks the opening tab. Tab
 * clicks swap which panel and which button of each pair is active. Leaving requires an equipped
 * weapon; the recorded HP/MP percentages are then re-applied to the new maximums before the scene
 * either unloads itself for GameScene in MissionInfo mode or navigates back.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Character;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class HeroManagementScene : BaseUIScene
    {
        #region Enums

        /// <summary>
        /// Each tab has one panel, one plain button and one Selected button, which UpdateCurrentTab
        /// switches together.
        /// </summary>
        private enum HeroesManagementTabs
        {
            Stats,
            Equipment,
            Spells,
            Quests,
        }

        #endregion
        //-----------------------------------------------------------
        #region Variables
        public HeroDetailsStatsPanel statsPanel;
        public HeroDetailsEquipmentPanel equipPanel;
        public HeroDetailsSpellsPanel spellsPanel;
        public HeroDetailsQuestsPanel questsPanel;
        /// <summary>
        /// Its close event is handled by EditNameDialog_EditCharNameDialogClosed.
        /// </summary>
        public EditCharNameDialog editNameDialog;

        public Text txtGold, txtArcanes;
        /// <summary>
        /// Gets a smaller cell size on 4:3 screens in InitUIWindow.
        /// </summary>
        public GridLayoutGroup grdTopButtons;
        public Transform btnBack, btnTabStats, btnTabEquipment, btnTabSpells, btnTabQuests,
                         btnTabStatsSelected, btnTabEquipmentSelected, btnTabSpellsSelected, btnTabQuestsSelected;

        #endregion
        //-----------------------------------------------------------
        #region Local variables

        private HeroesManagementTabs currentTab;
        /// <summary>
        /// Read from XQContext in InitUIWindow. MissionInfo changes how the back button leaves the
        /// scene.
        /// </summary>
        private XQConsts.ManagementModes mode;

        private Hero hero;
        private ConfirmDialog confirmSpellDlg;
        private GameCardSpell confirmingSpell;
        public HeroDisplayEnv displayEnv;

        /// <summary>
        /// These values are recorded in Start and compared by CheckNewHeroStats when leaving.
        /// </summary>
        private int originalMaxHP, originalMaxMP;
        /// <summary>
        /// Percentages on a 0–100 scale, as shown by the division by 100 in CheckNewHeroStats.
        /// </summary>
        private float originalHpPct, originalMpPct;

        #endregion
        //---------------------------------------------------------------
        #region Scene's methods

        public override void Start()
        {
            base.Start();

            // Keep a copy of hero's health and magic statistics
            hero = XQContext.Hero;
            // EditStats is reset to a fresh StdStats each time the screen opens.
            hero.EditStats = new StdStats();

            // The values are recorded before CheckRespec, so changes to max HP/MP caused by a
            // respec are also rescaled when leaving.
            originalMaxHP = hero.GetMaxHealthPoints();
            originalMaxMP = hero.GetMaxMagicPoints();
            originalHpPct = hero.GetCurrentHealthPct();
            originalMpPct = hero.GetCurrentMagicPct();

            CheckRespec();

            InitUIWindow();
        }

        private void CheckRespec()
        {
            // A respec is applied only when one other than None is pending.
            if (XQContext.HeroManagementRespec != XQConsts.GameRespecResults.None)
            {
                XQContext.RespecHero(XQContext.HeroManagementRespec);
            }
        }

        public override void ButtonBackClicked()
        {
            try
            {
                // Back is ignored while any dialog is open. The equipment and spells dialogs are
                // checked only when their tab is current.
                if (statsPanel.statsPanel != null && statsPanel.statsPanel.IsDialogOpen())
                {
                    // Do nothing
                    return;
                }
                if (currentTab == HeroesManagementTabs.Equipment && equipPanel.IsDialogOpen())
                {
                    // Do nothing
                    return;
                }
                if (currentTab == HeroesManagementTabs.Spells && spellsPanel.IsDialogOpen())
                {
                    // Do nothing
                    return;
                }
                if (editNameDialog != null && editNameDialog.IsOpen)
                {
                    return;
                }

                // Without a weapon an alert is shown and the Equipment tab is opened instead of
                // leaving.
                if (CheckEquipment())
                {
                    // Current HP/MP must be rescaled before the hero is handed back.
                    CheckNewHeroStats();
                    if (this.mode == XQConsts.ManagementModes.MissionInfo)
                    {
                        // In MissionInfo mode the screen removes itself by destroying its object
                        // and unloading its own scene, then notifies GameScene.Instance, instead
                        // of navigating.
                        Destroy(gameObject);
                        SceneManager.UnloadSceneAsync("HeroManagementScene");
                        GameScene.Instance.HandleHeroesManagementClosed();
                    }
                    else
                    {
                        base.ButtonBackClicked();
                        XQContext.IsEscKeyConsumed = true;
                    }
                }
                else
                {
                    this.ButtonTabEquipmentClicked();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private bool CheckEquipment()
        {
            if (hero.Weapon == null)
            {
                ShowAlertDialog(string.Empty, XRes.GetString("heroWarnWeapon"), 550, 350);
                return false;
            }

            return true;
        }

        private void InitUIWindow()
        {
            mode = XQContext.HeroManagementMode;
            // The "#,##0" format adds group separators, for example 12345 becomes "12,345".
            SetText(txtGold, XQContext.Slot.PlayerGold.ToString("#,##0"));
            SetText(txtArcanes, XQContext.Slot.PlayerArcanes.ToString("#,##0"));
            if (XQContext.IsScreen43)
            {
                grdTopButtons.cellSize = new Vector2(190, 62);
            }

            // Equipment changes from either panel redraw the 3D hero.
            equipPanel.HeroEquipmentUpdated += new HeroDetailsEquipmentPanel.HeroEquipmentUpdatedDelegate(HeroEquipmentUpdated);
            statsPanel.HeroEquipmentUpdated += new HeroDetailsStatsPanel.HeroEquipmentUpdatedDelegate(HeroEquipmentUpdated);

            // Make sure all panels are initialized before turning to one.
            statsPanel.gameObject.SetActive(true);
            equipPanel.gameObject.SetActive(true);
            spellsPanel.gameObject.SetActive(true);
            questsPanel.gameObject.SetActive(true);

            // The spells panel gets its parent while all panels are still active.
            spellsPanel.SetParent(this);

            statsPanel.gameObject.SetActive(false);
            equipPanel.gameObject.SetActive(false);
            spellsPanel.gameObject.SetActive(false);
            questsPanel.gameObject.SetActive(false);

            editNameDialog.EditCharNameDialogClosed += new EditCharNameDialog.EditCharNameDialogClosedDelegate(EditNameDialog_EditCharNameDialogClosed);
            
            displayEnv.SetHero(hero, XQContext.IsTutorial);

            // Display the correct tab
            currentTab = HeroesManagementTabs.Equipment;
            // The Stats tab wins if stat points remain, then Spells if spell points remain,
            // otherwise Equipment is shown.
            if (hero.AvailableStatsPoints > 0)
            {
                currentTab = HeroesManagementTabs.Stats;
            }
            else if (hero.AvailableSpellPoints > 0)
            {
                currentTab = HeroesManagementTabs.Spells;
            }

            UpdateCurrentTab(true);
            
            // The panels receive the hero after the tab is shown, and the quests panel loads its
            // quests.
            statsPanel.SetCurrentHero(hero);
            equipPanel.SetCurrentHero(hero, false);
            spellsPanel.SetCurrentHero(hero);
            questsPanel.LoadQuests();
        }

        void HeroEquipmentUpdated()
        {
            try
            {
                displayEnv.SetHero(hero, XQContext.IsTutorial);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        #endregion
        //---------------------------------------------------------------
        #region Methods & events

        //--------------------------------------------

        public void ButtonTabStatsClicked()
        {
            currentTab = HeroesManagementTabs.Stats;
            UpdateCurrentTab(false);
            // Only the Stats and Equipment tabs refresh their data when clicked.
            statsPanel.RefreshData();
        }

        public void ButtonTabEquipmentClicked()
        {
            currentTab = HeroesManagementTabs.Equipment;
            UpdateCurrentTab(false);
            equipPanel.RefreshData();
        }

        public void ButtonTabSpellsClicked()
        {
            currentTab = HeroesManagementTabs.Spells;
            UpdateCurrentTab(false);
        }

        public void ButtonTabQuestsClicked()
        {
            currentTab = HeroesManagementTabs.Quests;
            UpdateCurrentTab(false);
        }

        private void UpdateCurrentTab(bool immediate)
        {
            // OnDeactivated is called whenever the current tab is not Equipment, including on the
            // first call from InitUIWindow.
            if (currentTab != HeroesManagementTabs.Equipment)
            {
                equipPanel.OnDeactivated();
            }

            // Update the buttons (Show inactive icon and hide the active one)
            btnTabStats.gameObject.SetActive(currentTab != HeroesManagementTabs.Stats);
            btnTabStatsSelected.gameObject.SetActive(currentTab == HeroesManagementTabs.Stats);

            btnTabEquipment.gameObject.SetActive(currentTab != HeroesManagementTabs.Equipment);
            btnTabEquipmentSelected.gameObject.SetActive(currentTab == HeroesManagementTabs.Equipment);

            btnTabSpells.gameObject.SetActive(currentTab != HeroesManagementTabs.Spells);
            btnTabSpellsSelected.gameObject.SetActive(currentTab == HeroesManagementTabs.Spells);

            btnTabQuests.gameObject.SetActive(currentTab != HeroesManagementTabs.Quests);
            btnTabQuestsSelected.gameObject.SetActive(currentTab == HeroesManagementTabs.Quests);

            // The 3D hero is shown only on the Stats and Equipment tabs.
            displayEnv.heroContainer.gameObject.SetActive((currentTab == HeroesManagementTabs.Stats || currentTab == HeroesManagementTabs.Equipment));

            // Display panel
            statsPanel.gameObject.SetActive(currentTab == HeroesManagementTabs.Stats);
            equipPanel.gameObject.SetActive(currentTab == HeroesManagementTabs.Equipment);
            spellsPanel.gameObject.SetActive(currentTab == HeroesManagementTabs.Spells);
            questsPanel.gameObject.SetActive(currentTab == HeroesManagementTabs.Quests);
        }
        #endregion

        //-----------------------------------------------------------
        
        private void CheckNewHeroStats()
        {
            // HP and MP are reset only when their maximum changed. For example, a hero at 50%
            // whose max HP grows to 240 gets 120 HP. Both values are capped at the new max; HP is
            // kept at least 1, while MP may be 0.
            int newMaxHP = hero.GetMaxHealthPoints(), newMaxMP = hero.GetMaxMagicPoints();

            if (newMaxHP != originalMaxHP)
            {
                int newHp = (int)(newMaxHP * originalHpPct / 100);
                if (newHp > newMaxHP)
                {
                    newHp = newMaxHP;
                }
                if (newHp <= 0)
                {
                    newHp = 1;
                }
                hero.HPCurrent = newHp;
            }
            if (newMaxMP != originalMaxMP)
            {
                int newMp = (int)(newMaxMP * originalMpPct / 100);
                if (newMp > newMaxMP)
                {
                    newMp = newMaxMP;
                }
                if (newMp <= 0)
                {
                    newMp = 0; 
                }
                hero.MPCurrent = newMp;                
            }
        }

        //-----------------------------------
        // Editing the hero's name

        public void ButtonEditCharNameClicked()
        {
            try
            {
                // The dialog starts with the current hero's name.
                editNameDialog.SetCurrentCharName(XQContext.Hero.Name);
                editNameDialog.Show();
            }
            catch (Exception ex)
            {
                // Errors here are only logged at debug level, not passed to HandleException.
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        void EditNameDialog_EditCharNameDialogClosed(EditCharNameDialog dlg, bool result, string newCharName)
        {
            try
            {
                // Blank or whitespace-only names are ignored. A valid name goes to
                // XQContext.Slot.Hero and to the stats panel label.
                if (result && !string.IsNullOrWhiteSpace(newCharName))
                {
                    XQContext.Slot.Hero.Name = newCharName;
                    statsPanel.UpdateHeroName(newCharName);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        //-----------------------------------------------------------
    }
}
