/*
 * Starts A1BASE from a hero saved as hero creation saves it, continued through the loading screen,
 * then drives the running game with GameSession's text commands ("wait", "axis", "move", "call",
 * "frames", "show") and checks the active scene, the hero and the HUD text that "show" returns.
 * Each test owns its session in a using block, so a test's session is disposed before the next
 * test builds its own. The optional changeSlot callback lets a test alter the slot before it is
 * saved, as the ally-less and merchant tests do.
 */
using System;
using System.Linq;
using DMM;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Panels;

namespace XQuestARPG1.Tests
{
    /// <summary>A location loaded as the game loads it: from a saved slot, through LoadingGameScene.</summary>
    public sealed class LocationTests
    {
        // The slot hero creation saves (act 1 starts at A1BASE), continued as the main menu does, then the loading screen.
        static GameSession StartLocationFromSavedSlot(Action<SaveSlotStatus> changeSlot = null) =>
            GameSession.ContinueThroughLoading(GameSession.SaveNewHero(changeSlot));

        /// <summary>
        /// Read anew on each use, so it follows whichever GameScene instance the running session
        /// has loaded; it is only valid once a location scene is up.
        /// </summary>
        static HeroController Hero => GameScene.Instance.heroController;

        [Fact]
        public void SavedSlotLoadsItsLocationWithTheHeroPlacedAndTheHud()
        {
            using GameSession game = StartLocationFromSavedSlot();
            // Ten seconds is long enough for A1BASE to be active, yet, as the asserts below
            // require, still inside the intro, before the hero is handed to the player.
            game.Run("wait 10");

            Assert.Equal("A1BASE", SceneManager.GetActiveScene().name);
            // Contains rather than StartsWith: this test only requires that the loading scene was
            // passed at some point.
            Assert.Contains("[scene] LoadingGameScene\n", game.Log);
            game.AssertNoExceptions();
            // Without a changeSlot, the saved slot has act 1's first primary quest, Q1_01P,
            // active.
            Assert.Equal("Q1_01P", XQContext.ActiveQuest.QuestId);
            // The hero stands where the scene's placeholder stood, its equipment and weapon mounted; the ally beside it.
            Assert.Equal("Hero", Hero.name);
            // GameObject.Find returns an object named Hero; it must be the real hero, not a
            // leftover carrying the CharPlaceholder component.
            Assert.Null(GameObject.Find("Hero").GetComponent<CharPlaceholder>());
            Assert.NotNull(Hero.Weapon1);
            Assert.NotEmpty(Hero.transform.Find("Model/Equipment").Cast<Transform>());
            Assert.IsAssignableFrom<AllyController>(GameScene.Instance.allyController);
            Assert.NotNull(Hero.GetComponent<DMMapIcon>());
            Assert.NotNull(GameScene.Instance.allyController.GetComponent<DMMapIcon>());
            Assert.False(Hero.enabled, "the intro keeps the hero still until its cutscene hands over");

            // The cutscene's end starts the commander's words, whose end hands the game over to the player: the HUD shows
            // the hero, the next task and the counters.
            string hud = game.Run("wait 12", "show");
            // These figures belong to the slot SaveNewHero makes: a level-1 hero at full health of
            // 180, with two health potions.
            Assert.Contains("GameHeroInfoPanel/hpBar/Value \"180/180\"", hud);
            Assert.Contains("GameHeroInfoPanel/txtLevel \"1\"", hud);
            Assert.Contains("GameAllyInfoPanel/hpBar/Value", hud);
            Assert.Contains("\"Go to the oasis\"", hud);
            Assert.Contains("TxtPotionHPCount \"2\"", hud);
        }

        [Fact]
        public void SlotWithoutAllyLeavesTheAllyPlaceholderOutAndItsPanelHidden()
        {
            using GameSession game = StartLocationFromSavedSlot(slot => slot.Ally = null);
            // Input is switched on directly through the scene's EnableUserIteraction instead of
            // waiting out the intro; one frame passes before the HUD is read.
            string hud = game.Run("wait 1", "call scene EnableUserIteraction true", "frames 1", "show");

            game.AssertNoExceptions();
            Assert.Null(GameScene.Instance.allyController);
            Assert.Null(GameObject.Find("Ally"));
            Assert.Contains("GameHeroInfoPanel/hpBar/Value", hud);
            Assert.DoesNotContain("GameAllyInfoPanel", hud);
        }

        [Fact]
        public void HeroMovesOnTheInputAxesOnlyOnceTheGameHandsItOver()
        {
            using GameSession game = StartLocationFromSavedSlot();
            // The axis is held for a second during the intro, yet the hero must stay at the world
            // origin.
            game.Run("wait 1", "axis Horizontal 1", "wait 1");
            Assert.Equal(Vector3.zero, Hero.transform.position);

            // The intro's cutscene and the commander's words, then the hero is the player's where the dialogue left it.
            game.Run("axis Horizontal 0", "wait 18");
            // Nineteen seconds in all cover the cutscene and the dialogue; input must be on before
            // movement is measured.
            Assert.True(GameScene.Instance.IsInputEnabled);
            Animator model = Hero.GetComponentInChildren<Animator>();
            Vector3 start = Hero.transform.position;
            game.Run("wait 1");
            // With no axis held, the hero stays put and the animator's Moving flag is off, the
            // baseline for the two moves below.
            Assert.Equal(start, Hero.transform.position);
            Assert.False(model.GetBool("Moving"));

            game.Run("axis Horizontal 1", "wait 1");
            Vector3 afterRight = Hero.transform.position;
            // One second of full Horizontal input must move the hero over 3 units along +x, with z
            // unchanged within 0.01.
            Assert.True(afterRight.x > start.x + 3f && Math.Abs(afterRight.z - start.z) < 0.01f, "moved right: " + afterRight);
            Assert.True(model.GetBool("Moving"));

            game.Run("axis Horizontal 0", "axis Vertical 1", "wait 1");
            Vector3 afterUp = Hero.transform.position;
            // Vertical maps to +z. The 3-unit check is against the world origin rather than
            // against afterRight, while x must stay where the first move left it.
            Assert.True(afterUp.z > 3f && Math.Abs(afterUp.x - afterRight.x) < 0.01f, "moved forward: " + afterUp);
            game.AssertNoExceptions();
        }

        [Fact]
        public void TheShopsBackPutsTheHeroBesideTheMerchantWithItsWindowClosed()
        {
            using GameSession game = StartLocationFromSavedSlot(slot => { XQContext.BeginPrimaryQuest("Q1_01P"); XQContext.ActiveTaskCompleted(); });
            // The slot starts with Q1_01P's active task already completed. The hero is put at
            // (10,0,10) next to the merchant, and two frames pass before the shop button opens
            // ShopScene additively.
            game.Run("wait 3", "move Hero 10 0 10", "frames 2", "call Canvas_Merchant ButtonShopClicked", "wait 3");
            Assert.True(SceneManager.GetSceneByName("ShopScene").isLoaded);

            game.Run("call ShopScene ButtonBackClicked", "wait 2");
            // Back returns to the location with the hero at (10,0,7), three units off on z from
            // where it stood, the merchant window closed and input restored.
            Assert.Equal(new Vector3(10, 0, 7), Hero.transform.position);
            Assert.False(GameObject.Find("Canvas_Merchant").GetComponent<GameMerchantWindow>().IsOpen);
            Assert.True(GameScene.Instance.IsInputEnabled);
            game.AssertNoExceptions();
        }
    }
}
