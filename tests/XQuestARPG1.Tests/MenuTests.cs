/*
 * Drives the game through GameSession command scripts (wait, call, click, type, toggle, show) and
 * checks the active scene, the printed UI and the slots and settings held in XQContext. Each test
 * has its own temporary data folder, and the game field holds the session that is running now.
 * Start disposes that session and starts a new one on the same folder, waiting past the splash, so
 * a test can restart the game to see what was persisted. Dispose closes the last session and
 * clears GameScene.Instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using XQuestARPG1.Player;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Panels;

namespace XQuestARPG1.Tests
{
    /// <summary>The program's start and its menus: splash, main menu and slots, new adventure, hero creation, acts, settings, help, about.</summary>
    public sealed class MenuTests : IDisposable
    {
        /// <summary>
        /// A fresh folder name on each instance; xUnit builds a new class instance for each test,
        /// so no two tests share saved slots or settings.
        /// </summary>
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "xq-menu-" + Guid.NewGuid().ToString("N"));
        GameSession game;

        /// <summary>
        /// Read at the moment of each assert, so it names whatever scene the last Run left active.
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>The player started (again) on this test's data folder, through the splash to the main menu. A new
        /// process starts the game's statics over; tutorialPlayed: the settings of a player who played the tutorial before.</summary>
        GameSession Start(bool tutorialPlayed = false)
        {
            // A restart on the same folder: the earlier session is closed first, and the
            // null-conditional lets the first call through.
            game?.Dispose();
            if (tutorialPlayed)
            {
                // XQ_DATA_PATH is pointed at this test's folder before the settings are saved, and
                // the session started next uses the same folder.
                Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
                new GameSettings { IsTutorialPlayed = true }.Save();
            }
            game = new GameSession(dataPath: dataPath);
            // The splash holds for three seconds, so four seconds of waiting ends on the main
            // menu.
            game.Run("wait 4");
            return game;
        }

        /// <summary>
        /// Starts a new adventure, answers No in the tutorial dialog, then waits one second for
        /// hero creation to load; it reaches hero creation only once the tutorial has been played,
        /// because a first adventure goes straight into the tutorial.
        /// </summary>
        static readonly string[] NewAdventureWithoutTutorial = { "call scene NewAdventureButtonClicked", "call tutorialDlg ButtonNoClicked", "wait 1" };

        void CreateHero(string name)
        {
            game.Run(NewAdventureWithoutTutorial);
            // btnYes accepts the confirmation dialog; one second later the saved hero is on act
            // selection.
            game.Run("type txtHeroName " + name, "call scene ConfirmHeroClicked", "click btnYes", "wait 1");
        }

        /// <summary>
        /// Slots are read back from disk and exactly one must exist, so the returned hero is what
        /// was saved, not what is in memory; zero or several slots fail the test.
        /// </summary>
        static Hero SavedHero()
        {
            XQContext.ReloadSlots();
            XQContext.LoadSavedSlot(Assert.Single(XQContext.Slots.SavedSlotsInfos));
            return XQContext.Hero;
        }

        public void Dispose()
        {
            game?.Dispose();
            GameScene.Instance = null;
        }

        [Fact]
        public void SplashShowsTheLogoThreeSecondsThenLoadsTheMainMenu()
        {
            // Started without Start so the splash can be checked before its four-second wait runs
            // out.
            game = new GameSession(dataPath: dataPath);
            game.Run("wait 3");
            Assert.Equal("SplashScene", Scene);
            // The context is already set up while the splash is still showing.
            Assert.True(XQContext.IsInitialized);

            game.Run("wait 1");
            Assert.Equal("MainMenuScene", Scene);
            string shown = game.Run("show");
            Assert.Contains("txtVersion \"V 1.1.2\"", shown);
            Assert.Contains("btnNewAdventure [button]", shown);
            // No slot is saved yet, so the continue button is not listed.
            Assert.DoesNotContain("btnContinueAdventure", shown);
        }

        [Fact]
        public void FirstNewAdventurePlaysTheTutorialAndContinueGoesBackToItsLocation()
        {
            string log = Start().Run("call scene NewAdventureButtonClicked", "wait 2");
            Assert.Contains("[scene] LoadingGameScene", log);
            Assert.Equal("A0BASE", Scene);

            // A new session on the same folder continues the tutorial's slot at A0BASE, which
            // shows that slot was saved.
            Start().Run("call scene ContinueAdventureButtonClicked", "wait 2");
            Assert.Equal("A0BASE", Scene);
        }

        [Fact]
        public void OnceTheTutorialWasPlayedANewAdventureAsksAndCancelStaysInTheMenu()
        {
            Start(tutorialPlayed: true).Run("call scene NewAdventureButtonClicked", "call tutorialDlg ButtonCancelClicked", "wait 1");
            Assert.Equal("MainMenuScene", Scene);
            // Cancel neither changes the scene nor creates a slot.
            Assert.Null(XQContext.Slot);

            game.Run(NewAdventureWithoutTutorial);
            Assert.Equal("HeroCreationScene", Scene);
        }

        [Fact]
        public void HeroCreationSavesTheNamedWarriorOnNormalAndReachesActSelection()
        {
            Start(tutorialPlayed: true).Run(NewAdventureWithoutTutorial);
            // Two points come off strength and one goes to intelligence, which leaves one point
            // unspent on the display.
            string shown = game.Run("click btnRemoveStatStr", "click btnRemoveStatStr", "click btnAddStatInt", "show");
            Assert.Contains("txtAvailableStatsPoints \"1\"", shown);

            game.Run("type txtHeroName Aldric", "call scene ConfirmHeroClicked", "click btnYes", "wait 1");
            Assert.Equal("ActSelectionScene", Scene);
            Hero hero = SavedHero();
            Assert.Equal("Aldric", hero.Name);
            // No difficulty button was pressed, so the slot keeps difficulty 0.
            Assert.Equal(0, XQContext.Slot.GameDifficulty);
            Assert.Equal("A1BASE", XQContext.LocationId);
            Assert.Equal(XQConsts.EquipCardTypes.Sword01, hero.EquipmentSlots.Get(XQConsts.EquipSlots.WeaponPrimary).EquipmentType);
            Assert.Equal(XQConsts.SpellCardTypes.ChargedHit, hero.Spells.Single().SpellType);
            // the point left over is spent on confirming, strength first
            Assert.Equal((4, 2, 1, 3, 0), (hero.Stats.UserStr, hero.Stats.UserDex, hero.Stats.UserInt, hero.Stats.UserCon, hero.AvailableStatsPoints));
            // Confirming the hero also marks the tutorial as played in the settings.
            Assert.True(XQContext.Settings.IsTutorialPlayed);
        }

        [Fact]
        public void HeroCreationRefusesAnEmptyName()
        {
            Start(tutorialPlayed: true).Run(NewAdventureWithoutTutorial);
            // A type command with no text leaves the name empty, and confirming shows an alert in
            // place of the create prompt.
            string shown = game.Run("type txtHeroName", "call scene ConfirmHeroClicked", "show");
            Assert.Contains("txtBody \"Please enter a name for your hero.\"", shown);
            Assert.DoesNotContain("Create this hero", shown);

            game.Run("click btnYes", "wait 1");
            Assert.Equal("HeroCreationScene", Scene);
            // Reloading from disk proves the refused hero was never written.
            XQContext.ReloadSlots();
            Assert.Empty(XQContext.Slots.SavedSlotsInfos);
        }

        [Fact]
        public void SexClassAndDifficultyButtonsShapeTheSavedHero()
        {
            Start(tutorialPlayed: true).Run(NewAdventureWithoutTutorial);
            string shown = game.Run("call scene ButtonSexFemaleClicked", "call scene ButtonClassMageClicked", "call scene ButtonDifficultyNightmareClicked", "show");
            Assert.Contains("btnSexMale [button]", shown);
            Assert.Contains("btnClassWarrior [button]", shown);
            // The chosen buttons drop out of the clickable list, while the ones not chosen (male,
            // warrior) stay clickable.
            Assert.DoesNotContain("btnDiffNightmare [button]", shown);

            game.Run("type txtHeroName Mira", "call scene ConfirmHeroClicked", "click btnYes", "wait 1");
            Hero hero = SavedHero();
            Assert.True(hero.IsFemale);
            // Pressing the nightmare button gives difficulty 2.
            Assert.Equal(2, XQContext.Slot.GameDifficulty);
            Assert.Equal(XQConsts.EquipCardTypes.Staff01, hero.EquipmentSlots.Get(XQConsts.EquipSlots.WeaponPrimary).EquipmentType);
            Assert.Equal(XQConsts.SpellCardTypes.Fireball, hero.Spells.Single().SpellType);
        }

        [Fact]
        public void ActsTwoToFourStayLockedUnpaidAndActOneLoadsItsFirstLocation()
        {
            Start(tutorialPlayed: true);
            CreateHero("Aldric");
            // Maps each act number to whether its purchase button is active; items with no act are
            // skipped, and a repeated act number would make ToDictionary throw.
            var locked = UnityEngine.Object.FindObjectsOfType<ActListItemPanel>().Where(item => item.Act != null)
                .ToDictionary(item => item.Act.Number, item => item.btnPurchase.gameObject.activeSelf);
            // Exactly the four acts are listed, in any order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, locked.Keys.OrderBy(n => n));
            Assert.False(locked[1]);
            Assert.True(locked[2] && locked[3] && locked[4]);
            Assert.Contains("detailsPanel/btnConfirm [button]", game.Run("show"));

            string log = game.Run("call detailsPanel BtnConfirmClicked", "wait 2");
            Assert.Contains("[scene] LoadingGameScene", log);
            Assert.Equal("A1BASE", Scene);
            Assert.Equal("Q1_01P", XQContext.ActiveQuest.QuestId);
        }

        [Fact]
        public void TheSavedSlotIsListedOnRestartAndContinueLoadsIt()
        {
            Start(tutorialPlayed: true);
            CreateHero("Aldric");

            // After a restart the saved hero's name appears both in its slot item and in the main
            // menu header.
            string shown = Start().Run("show");
            Assert.Contains("ItemIconPrefab(Clone)/txtHeroName \"Aldric\"", shown);
            Assert.Contains("MainMenuScene/txtHeroName \"Aldric\"", shown);
            Assert.Contains("btnContinueAdventure [button]", shown);

            game.Run("call scene ContinueAdventureButtonClicked", "wait 1");
            Assert.Equal("ActSelectionScene", Scene);
            Assert.Equal("Aldric", XQContext.Hero.Name);
        }

        [Fact]
        public void DeleteAsksFirstAndRemovesTheSlotOnlyWhenConfirmed()
        {
            Start(tutorialPlayed: true);
            CreateHero("Aldric");
            // Answering No closes the dialog, and the disk still holds the one slot.
            Start().Run("call scene DeleteSlotButtonClicked", "click btnNo", "wait 1");
            XQContext.ReloadSlots();
            Assert.Single(XQContext.Slots.SavedSlotsInfos);

            string shown = game.Run("call scene DeleteSlotButtonClicked", "click btnYes", "wait 1", "show");
            Assert.DoesNotContain("Aldric", shown);
            Assert.Contains("btnNewAdventure [button]", shown);
            // A further restart proves the deletion reached the disk.
            Assert.DoesNotContain("Aldric", Start().Run("show"));
            Assert.Empty(XQContext.Slots.SavedSlotsInfos);
        }

        [Fact]
        public void MenuButtonsOpenAboutWithItsLinksTheMarketplaceAndTheAchievementsAlert()
        {
            Start().Run("call scene AchievementsButtonClicked");
            Assert.Contains("\"NOT AVAILABLE IN ALPHA VERSION\"", game.Run("show"));

            // btnYes dismisses the alert before the about screen is opened.
            game.Run("click btnYes", "call scene InfoButtonClicked", "wait 1");
            Assert.Equal("AboutScene", Scene);
            game.Run("call scene ButtonWebClick");
            // The address opened by the web button is recorded in Application.LastOpenedURL.
            Assert.Equal("https://www.game-studio.example", Application.LastOpenedURL);
            game.Run("call scene ButtonBackClicked", "wait 1");
            Assert.Equal("MainMenuScene", Scene);

            game.Run("call scene MarketplaceButtonClicked", "wait 1");
            Assert.Equal("MarketplaceScene", Scene);
        }

        [Fact]
        public void QuitAsksFirstAndEndsTheProgramOnlyWhenConfirmed()
        {
            Start().Run("call scene QuitButtonClicked", "click btnNo", "wait 1");
            Assert.Equal("MainMenuScene", Scene);
            // Answering No closes the dialog, so no Yes button is left.
            Assert.DoesNotContain("btnYes", game.Run("show"));

            // Confirmed, the game ends its own process: the player is started as the program it is.
            var start = new ProcessStartInfo("dotnet", typeof(GamePlayer).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
            // The child process gets this test's data folder through the same variable.
            start.Environment["XQ_DATA_PATH"] = dataPath;
            using Process player = Process.Start(start);
            // Commands go in as newline-separated lines; closing the input ends the script once
            // the game has read them all.
            player.StandardInput.Write("wait 4\ncall scene QuitButtonClicked\nclick btnYes\nshow\n");
            player.StandardInput.Close();
            // The output is read to its end before waiting for exit, so a full output pipe cannot
            // block the child.
            string printed = player.StandardOutput.ReadToEnd();
            Assert.True(player.WaitForExit(60000));
            Assert.Contains("[scene] MainMenuScene", printed);
            // The show after the confirmed quit printed no menu, so the program ended before it
            // could run.
            Assert.DoesNotContain("btnSettings", printed);
            // Quitting ends the process with a non-zero exit code.
            Assert.NotEqual(0, player.ExitCode);
        }

        [Fact]
        public void SettingsAreSavedAndAppliedWhenTheDialogCloses()
        {
            // Each option is set through its checkbox, and the music and language toggles also get
            // their change handlers called directly; the dialog is then closed with Cancel.
            Start().Run("call scene SettingsButtonClicked", "toggle chkMusic off", "call settingsDlg ToggleMusicValueChanged false",
                "toggle chkQualityLow on", "toggle chkCameraFar on", "toggle chkRemoveBlood on", "toggle chkLimitFPS on",
                "toggle chkLanguageItalian on", "call settingsDlg ToggleLanguageValueChanged true", "call settingsDlg ButtonCancelClicked");

            // The low quality choice gives level 0, and the FPS limit caps the rate at 30.
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal("it", XQContext.CurrentCulture);
            // Loaded from disk, so the saved values are checked as well as the applied ones.
            GameSettings saved = GameSettings.Load();
            Assert.Equal((false, 0, 1, true, true, "it"),
                (saved.IsMusicOn, saved.QualityLevel, saved.CameraDistance, saved.IsBloodDisabled, saved.IsFPSLimitEnabled, saved.AppLanguage));
        }

        [Fact]
        public void HeroCreationHelpShowsItsPagesInTurnAndOnlyOnce()
        {
            Start(tutorialPlayed: true).Run(NewAdventureWithoutTutorial);
            Assert.Contains("Help06HeroCreate/Text \"Choose your hero's look and name.\"", game.Run("show"));
            // HelpClicked moves from the sixth help page to the seventh, and a second click closes
            // the help canvas.
            string next = game.Run("call Canvas_Help HelpClicked", "show");
            Assert.DoesNotContain("Help06HeroCreate", next);
            Assert.Contains("Help07HeroCreate", next);
            game.Run("call Canvas_Help HelpClicked", "wait 1");
            Assert.DoesNotContain("Canvas_Help", game.Run("show"));

            // After a restart on the same folder, hero creation opens with no help, so the pages
            // are shown only once.
            Start().Run(NewAdventureWithoutTutorial);
            Assert.Equal("HeroCreationScene", Scene);
            Assert.DoesNotContain("Canvas_Help", game.Run("show"));
        }
    }
}
