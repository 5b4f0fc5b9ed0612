/*
 * Shows the new-hero creation screen and turns the player's choices into a configured Hero before
 * the game starts. Start builds a fresh hero through XQContext as a Warrior on Normal, then finds
 * the stat controls by name, wires them and refreshes every view. Each choice writes to the hero
 * or to selectedClass/selectedDifficulty and then calls the matching Update methods to redraw the
 * toggles, stats and 3D display. Stat buttons move single points between AvailableStatsPoints and
 * the hero's User stats. Confirming checks the name, spends any leftover points, asks for
 * confirmation, and on yes completes the tutorial and opens ActSelectionScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Character;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Scenes
{
    /// <summary>
    /// Sex, difficulty and class each use pairs of a plain button and a Selected object, and the
    /// Update methods keep exactly one object of each pair active.
    /// </summary>
    public class HeroCreationScene : BaseUIScene
    {
        #region Enums
        /// <summary>
        /// The order matches the three boolean flags passed to InitNewHeroClass: warrior, ranger,
        /// mage.
        /// </summary>
        private enum HeroClasses
        {
            Warrior,
            Ranger,
            Mage,
        }

        /// <summary>
        /// Selects which User stat AddStats and RemoveStats change.
        /// </summary>
        private enum StatsTypes
        {
            Str,
            Dex,
            Int,
            Con,
        }
        #endregion
        //-----------------------------------------------------------
        #region Variables
        // Buttons: Back button
        public Button btnBack;

        // Buttons: Hero sex and difficulty
        public Button btnSexMale, btnSexFemale, btnDiffNormal, btnDiffHard, btnDiffNightmare;
        /// <summary>
        /// For each option, the Selected object is shown in place of its plain button while that
        /// option is current.
        /// </summary>
        public GameObject btnSexMaleSelected, btnSexFemaleSelected,
                         btnDiffNormalSelected, btnDiffHardSelected, btnDiffNightmareSelected;

        // Buttons: Class selections
        public Button btnClassWarrior, btnClassRanger, btnClassMage;
        public GameObject btnClassWarriorSelected, btnClassRangerSelected, btnClassMageSelected;

        // Hero's difficulty description
        public Text txtDifficultyDesc;

        // Hero confirmation button
        public InputField txtHeroName;
        public Text txtAvailableStatsPoints;
        public Button btnConfirmHero;

        // Stats buttons and texts
        private Text txtStatsStr, txtStatsDex, txtStatsInt, txtStatsCon;
        /// <summary>
        /// These stat controls are private and are looked up by object name in InitUIWindow, so the
        /// scene objects must keep those exact names.
        /// </summary>
        private Button btnAddStatStr, btnAddStatDex, btnAddStatInt, btnAddStatCon;
        private Button btnRemoveStatStr, btnRemoveStatDex, btnRemoveStatInt, btnRemoveStatCon;

        // Hero display environment
        public HeroDisplayEnv displayEnv;
        #endregion
        //-----------------------------------------------------------
        #region Local variables
        private Hero hero;
        /// <summary>
        /// Only drives the class highlighting; the hero's class itself is set through
        /// InitNewHeroClass.
        /// </summary>
        private HeroClasses selectedClass;
        /// <summary>
        /// 0 is Normal, 1 is Hard, 2 is Nightmare, as UpdateDifficulty reads it; the value is
        /// handed to TutorialCompleted on confirmation.
        /// </summary>
        private int selectedDifficulty;

        /// <summary>
        /// Stays null until the first confirmation; ButtonBackClicked checks it to block navigation
        /// while it is open.
        /// </summary>
        private ConfirmDialog confirmDlg;
        #endregion
        //---------------------------------------------------------------
        #region Scene's methods

        protected override string SceneMusic
        {
            get
            {
                return "main-menu-1";
            }
        }

        /// <summary>
        /// InitHero must run before InitUIWindow, because the UI setup reads the hero's name, sex
        /// and stats.
        /// </summary>
        public override void Start()
        {
            base.Start();

            InitHero();
            InitUIWindow();

            XQHelper.CleanupMemory();

            CheckGameHelp(0.6f, new string[] { "Help06HeroCreate", "Help07HeroCreate" });
        }

        public void GameHelpClicked()
        {
            ShowGameHelp(new string[] { "Help06HeroCreate", "Help07HeroCreate" });
        }

        /// <summary>
        /// Waits four seconds, adds AutoModeMain, fills in a fixed name, then confirms and calls
        /// the close handler directly with true, so the game starts without anyone answering the
        /// dialog.
        /// </summary>
        IEnumerator StartAutoMode()
		{
			yield return new WaitForSeconds(4.0f);

			gameObject.AddComponent<Items.AutoModeMain>();

			txtHeroName.text = "Aldric";

			ConfirmHeroClicked();
			ConfirmDlg_ConfirmDialogClosed(confirmDlg, true);
		}

        /// <summary>
        /// Does nothing while the confirm dialog is open. Goes back only for a new slot, which is
        /// also the only case where the back button is shown. Esc is marked consumed in either of
        /// the remaining cases.
        /// </summary>
        public override void ButtonBackClicked()
        {
            // Check if under a dialog first.
            if (confirmDlg != null && confirmDlg.IsOpen)
            {
                // Do nothing
                return;
            }

            if (XQContext.Slot.IsNewSlot)
            {
                base.ButtonBackClicked();
            }

            XQContext.IsEscKeyConsumed = true;
        }
        #endregion
        //---------------------------------------------------------------
        #region Methods & events
        private void InitHero()
        {
            // The starting selection matches the warrior flag passed to InitNewHeroClass below.
            selectedDifficulty = 0;
            selectedClass = HeroClasses.Warrior;

            // The slot's location is set before the hero is created.
            XQContext.Slot.LocationId = "A1BASE";

            hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
        }

        private void InitUIWindow()
        {
            // All lookups must finish before the listeners are added and before UpdateStatsInfo
            // touches these fields.
            txtStatsStr = gameObject.FindByName<Text>("txtStatsStr");
            btnAddStatStr = gameObject.FindByName<Button>("btnAddStatStr");
            btnRemoveStatStr = gameObject.FindByName<Button>("btnRemoveStatStr");
            txtStatsDex = gameObject.FindByName<Text>("txtStatsDex");
            btnAddStatDex = gameObject.FindByName<Button>("btnAddStatDex");
            btnRemoveStatDex = gameObject.FindByName<Button>("btnRemoveStatDex");
            txtStatsInt = gameObject.FindByName<Text>("txtStatsInt");
            btnAddStatInt = gameObject.FindByName<Button>("btnAddStatInt");
            btnRemoveStatInt = gameObject.FindByName<Button>("btnRemoveStatInt");
            txtStatsCon = gameObject.FindByName<Text>("txtStatsCon");
            btnAddStatCon = gameObject.FindByName<Button>("btnAddStatCon");
            btnRemoveStatCon = gameObject.FindByName<Button>("btnRemoveStatCon");

            AddButtonOnClickListener(btnAddStatStr, ButtonAddStatsStrClicked);
            AddButtonOnClickListener(btnRemoveStatStr, ButtonRemoveStatsStrClicked);
            AddButtonOnClickListener(btnAddStatDex, ButtonAddStatsDexClicked);
            AddButtonOnClickListener(btnRemoveStatDex, ButtonRemoveStatsDexClicked);
            AddButtonOnClickListener(btnAddStatInt, ButtonAddStatsIntClicked);
            AddButtonOnClickListener(btnRemoveStatInt, ButtonRemoveStatsIntClicked);
            AddButtonOnClickListener(btnAddStatCon, ButtonAddStatsConClicked);
            AddButtonOnClickListener(btnRemoveStatCon, ButtonRemoveStatsConClicked);
            
            // The back button is visible only for a new slot, matching the check in
            // ButtonBackClicked.
            SetActive(btnBack, XQContext.Slot.IsNewSlot);

            //--------------------------------------------

            txtHeroName.text = hero.Name;

            // Redraws every view once from the hero and the selection fields.
            UpdateCurrentSex();
            UpdateCurrentClass();
            UpdateStatsInfo();
            UpdateHero();
            UpdateDifficulty();
        }

        //--------------------------------------------

        public void ButtonDifficultyNightmareClicked()
        {
            // These values follow the 0/1/2 scheme that UpdateDifficulty and TutorialCompleted
            // use.
            selectedDifficulty = 2;
            UpdateDifficulty();
        }

        public void ButtonDifficultyHardClicked()
        {
            selectedDifficulty = 1;
            UpdateDifficulty();
        }

        public void ButtonDifficultyNormalClicked()
        {
            selectedDifficulty = 0;
            UpdateDifficulty();
        }

        //--------------------------------------------

        public void ButtonSexFemaleClicked()
        {
            // The sex is stored on the hero, then the toggles and the 3D display are redrawn to
            // match.
            hero.SetFemale(true);
            UpdateCurrentSex();
            UpdateHero();
        }

        public void ButtonSexMaleClicked()
        {
            hero.SetFemale(false);
            UpdateCurrentSex();
            UpdateHero();
        }

        private void UpdateCurrentSex()
        {
            try
            {
                // For example, with a female hero the plain male button stays clickable and its
                // Selected copy is hidden, while the female pair shows only its Selected copy.
                btnSexMale.gameObject.SetActive(hero.IsFemale);
                btnSexMaleSelected.gameObject.SetActive(!hero.IsFemale);

                btnSexFemale.gameObject.SetActive(!hero.IsFemale);
                btnSexFemaleSelected.gameObject.SetActive(hero.IsFemale);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        //--------------------------------------------

        public void ButtonClassWarriorClicked()
        {
            // Switching class re-runs InitNewHeroClass on the same hero with one flag set. The
            // stats are redrawn afterwards so the labels and point count match the re-initialised
            // class.
            XQContext.InitNewHeroClass(hero, true, false, false);
            selectedClass = HeroClasses.Warrior;
            UpdateCurrentClass();
            UpdateHero();
            UpdateStatsInfo();
        }

        public void ButtonClassRangerClicked()
        {
            XQContext.InitNewHeroClass(hero, false, true, false);
            selectedClass = HeroClasses.Ranger;
            UpdateCurrentClass();
            UpdateHero();
            UpdateStatsInfo();
        }

        public void ButtonClassMageClicked()
        {
            XQContext.InitNewHeroClass(hero, false, false, true);
            selectedClass = HeroClasses.Mage;
            UpdateCurrentClass();
            UpdateHero();
            UpdateStatsInfo();
        }

        private void UpdateCurrentClass()
        {
            try
            {
                // Each class hides its plain button and shows its Selected copy only when it is
                // the current class.
                SetActive(btnClassWarrior, selectedClass != HeroClasses.Warrior);
                SetActive(btnClassWarriorSelected, selectedClass == HeroClasses.Warrior);

                SetActive(btnClassRanger, selectedClass != HeroClasses.Ranger);
                SetActive(btnClassRangerSelected, selectedClass == HeroClasses.Ranger);

                SetActive(btnClassMage, selectedClass != HeroClasses.Mage);
                SetActive(btnClassMageSelected, selectedClass == HeroClasses.Mage);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void UpdateDifficulty()
        {
            try
            {
                SetActive(btnDiffNormal, selectedDifficulty != 0);
                SetActive(btnDiffNormalSelected, selectedDifficulty == 0);

                SetActive(btnDiffHard, selectedDifficulty != 1);
                SetActive(btnDiffHardSelected, selectedDifficulty == 1);

                SetActive(btnDiffNightmare, selectedDifficulty != 2);
                SetActive(btnDiffNightmareSelected, selectedDifficulty == 2);

                // A difficulty outside 0–2 leaves the description empty.
                string desc = string.Empty;
                if (selectedDifficulty == 0)
                {
                    desc = XRes.GetString("gamedifficultynormal");
                }
                else if (selectedDifficulty == 1)
                {
                    // The Hard option reads the "gamedifficultyhardcore" text key.
                    desc = XRes.GetString("gamedifficultyhardcore");
                }
                else if (selectedDifficulty == 2)
                {
                    desc = XRes.GetString("gamedifficultynightmare");

                }
                SetText(txtDifficultyDesc, desc);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void UpdateStatsInfo()
        {
            try
            {
                txtAvailableStatsPoints.text = hero.AvailableStatsPoints.ToString();

                // The add buttons stay enabled only while unspent points remain.
                btnAddStatStr.interactable = hero.AvailableStatsPoints > 0;
                btnAddStatDex.interactable = hero.AvailableStatsPoints > 0;
                btnAddStatInt.interactable = hero.AvailableStatsPoints > 0;
                btnAddStatCon.interactable = hero.AvailableStatsPoints > 0;

                // Removal looks only at the User values, so only points the player added here can
                // be taken back, and RemoveStats never lowers anything else.
                btnRemoveStatStr.interactable = hero.Stats.UserStr > 0;
                btnRemoveStatDex.interactable = hero.Stats.UserDex > 0;
                btnRemoveStatInt.interactable = hero.Stats.UserInt > 0;
                btnRemoveStatCon.interactable = hero.Stats.UserCon > 0;

                // The labels show Stats.Str and the other full stats, not the User parts alone.
                txtStatsStr.text = hero.Stats.Str.ToString();
                txtStatsDex.text = hero.Stats.Dex.ToString();
                txtStatsInt.text = hero.Stats.Int.ToString();
                txtStatsCon.text = hero.Stats.Con.ToString();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        //--------------------------------------------

        private void ButtonAddStatsStrClicked()
        {
            // Each of these eight handlers is wired in InitUIWindow and forwards its stat to
            // AddStats or RemoveStats.
            AddStats(StatsTypes.Str);
        }
        private void ButtonRemoveStatsStrClicked()
        {
            RemoveStats(StatsTypes.Str);
        }
        private void ButtonAddStatsDexClicked()
        {
            AddStats(StatsTypes.Dex);
        }
        private void ButtonRemoveStatsDexClicked()
        {
            RemoveStats(StatsTypes.Dex);
        }
        private void ButtonAddStatsIntClicked()
        {
            AddStats(StatsTypes.Int);
        }
        private void ButtonRemoveStatsIntClicked()
        {
            RemoveStats(StatsTypes.Int);
        }
        private void ButtonAddStatsConClicked()
        {
            AddStats(StatsTypes.Con);
        }
        private void ButtonRemoveStatsConClicked()
        {
            RemoveStats(StatsTypes.Con);
        }

        private void AddStats(StatsTypes statsType)
        {
            try
            {
                // With zero points nothing changes, but the view is still redrawn. For example,
                // with 5 points adding Str raises UserStr by 1 and leaves 4.
                if (hero.AvailableStatsPoints > 0)
                {
                    if (statsType == StatsTypes.Str)
                    {
                        hero.Stats.UserStr++;
                    }
                    else if (statsType == StatsTypes.Dex)
                    {
                        hero.Stats.UserDex++;
                    }
                    else if (statsType == StatsTypes.Int)
                    {
                        hero.Stats.UserInt++;
                    }
                    else if (statsType == StatsTypes.Con)
                    {
                        hero.Stats.UserCon++;
                    }

                    // Exactly one point leaves the pool for each point added, so the pool plus the
                    // User stats stays constant.
                    hero.AvailableStatsPoints--;
                }

                UpdateStatsInfo();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void RemoveStats(StatsTypes statsType)
        {
            try
            {
                // The flag makes sure a point is refunded only when a stat actually went down. For
                // example, removing Dex with UserDex at 0 changes nothing.
                bool removed = false;

                if (statsType == StatsTypes.Str && hero.Stats.UserStr > 0)
                {
                    hero.Stats.UserStr--;
                    removed = true;
                }
                else if (statsType == StatsTypes.Dex && hero.Stats.UserDex > 0)
                {
                    hero.Stats.UserDex--;
                    removed = true;
                }
                else if (statsType == StatsTypes.Int && hero.Stats.UserInt > 0)
                {
                    hero.Stats.UserInt--;
                    removed = true;
                }
                else if (statsType == StatsTypes.Con && hero.Stats.UserCon > 0)
                {
                    hero.Stats.UserCon--;
                    removed = true;
                }

                if (removed)
                {
                    hero.AvailableStatsPoints++;
                }

                UpdateStatsInfo();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }


        /// <summary>
        /// Passes false as the second SetHero argument, where HeroManagementScene passes
        /// XQContext.IsTutorial.
        /// </summary>
        private void UpdateHero()
        {
            try
            {
                displayEnv.SetHero(hero, false);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        //--------------------------------------------

        public void ConfirmHeroClicked()
        {
            try
            {
                // A name made only of whitespace fails the Trim check and shows an alert. A valid
                // name is stored exactly as typed, without trimming.
                if (string.IsNullOrEmpty(txtHeroName.text) || txtHeroName.text.Trim().Length == 0)
                {
                    ShowAlertDialog(string.Empty, XRes.GetString("herocreateWarningName"), 600, 400);
                    return;
                }

                hero.Name = txtHeroName.text;

                // Any leftover points are spent before the dialog opens, and cancelling the dialog
                // does not undo them.
                if (hero.AvailableStatsPoints > 0)
                {
                    AutoAssignPoints();
                }

                // Each confirmation creates a new dialog and subscribes the close handler to it;
                // the handler destroys it afterwards.
                confirmDlg = CreateConfirmDialog(string.Empty, XRes.GetString("herocreateConfirm"), ConfirmDialogSizes.Medium);
                confirmDlg.ConfirmDialogClosed += new ConfirmDialog.ConfirmDialogClosedDelegate(ConfirmDlg_ConfirmDialogClosed);
                confirmDlg.Show();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void AutoAssignPoints()
        {
            // Points are handed out round-robin in Str, Dex, Int, Con order. For example, 6 points
            // give Str 2, Dex 2, Int 1, Con 1.
            StatsTypes[] keys = new StatsTypes[] { StatsTypes.Str, StatsTypes.Dex, StatsTypes.Int, StatsTypes.Con };
            int keysIndex = 0;

            // Each AddStats call made while points remain lowers the count by one, which ends the
            // loop.
            while (hero.AvailableStatsPoints > 0)
            {
                AddStats(keys[keysIndex++]);
                if (keysIndex >= keys.Length)
                {
                    keysIndex = 0;
                }
            }
        }

        /// <summary>
        /// On true, marks the tutorial as completed with the hero and the chosen difficulty, then
        /// opens ActSelectionScene. On false, only the dialog is destroyed.
        /// </summary>
        void ConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                // Start the game
                if (result)
                {
                    XQContext.TutorialCompleted(hero, selectedDifficulty);

                    NavigateTo("ActSelectionScene", false);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return;
            }
            finally
            {
                // Runs on every path, including after the return in the catch block. It destroys
                // the confirmDlg field, not the dlg argument.
                DestroyDialog(confirmDlg);
            }
        }

        #endregion
    }
}
