/*
 * Plays whole locations through GameSession command scripts. Most tests save a slot as hero
 * creation does, with the location overwritten, and load it from the main menu's Continue button.
 * The tests cover potions, the teleport scroll, loot pickup, kill counts, breakables, the merchant
 * and shop, level up, game over and revive, and pausing or exiting. The helpers read state from
 * the static XQContext, the live GameScene and Unity's object queries, while Saved re-reads the
 * slot file to show what the game actually wrote to disk. The outcomes depend on rolls that aren't
 * seeded, so assertions about drops are phrased over whatever dropped.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Panels;

namespace XQuestARPG1.Tests
{
    /// <summary>Potions, inventory, loot, breakables, merchant, level up, game over and pause in locations the player loads
    /// from a slot made by hero creation (A1O2: a goblin camp 20 ahead of the hero; A1O3P1_0: barrels and a chest by the
    /// way in; A1BASE: the merchant at (10, 0, 10)).</summary>
    public sealed class GameplayTests
    {
        static GameSession StartLocation(string locationId, Action<SaveSlotStatus> changeSlot = null)
        {
            // The slot is shaped inside SaveNewHero's callback, before its final save.
            string dataPath = GameSession.SaveNewHero(slot =>
            {
                XQContext.BeginPrimaryQuest("Q1_01P");
                // Overwrites the act's starting location, so the Continue below loads the chosen
                // location instead.
                slot.LocationId = locationId;
                changeSlot?.Invoke(slot);
                // Set last so changeSlot cannot change it; the exit test below expects this type
                // still to be on disk.
                slot.SaveType = XQConsts.SlotSaveTypes.TaskCompleted;
            });

            // The player starts the game at the main menu and continues the saved slot.
            GameSession game = new GameSession("MainMenuScene", dataPath);
            // Six seconds cover the loading screen, and one frame after enabling input lets the
            // scene take keys and axes.
            game.Run("call scene ContinueAdventureButtonClicked", "wait 6", "call scene EnableUserIteraction true", "frames 1");
            return game;
        }

        static LevelCharacter HeroChar => GameScene.Instance.heroController.Char;

        // The slot as saved in the data folder.
        static SaveSlotStatus Saved() => SaveSlotStatus.Load(XQContext.Slots.SavedSlotsInfos.Single());

        /// <summary>
        /// true counts healing potions, false mana potions.
        /// </summary>
        static int Potions(bool hp) => XQContext.Slot.GetPotionsCount(hp);

        /// <summary>
        /// FindObjectsOfType returns only active objects, so removed or hidden ones are left out.
        /// </summary>
        static T[] Live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

        /// <summary>
        /// GameObject.Find also misses inactive objects, so this reports whether the object is
        /// shown.
        /// </summary>
        static bool Active(string name) => GameObject.Find(name) != null;

        // Walks into the goblin camp and waits, the game running, until they have killed the hero.
        static void DieInTheCamp(GameSession game)
        {
            // Puts the hero at z 17, close to the camp 20 ahead.
            game.Run("move Hero 0 0 17");
            // Waits up to 90 seconds of game time for the goblins to kill the hero, then 3 more
            // for the game over screen.
            for (int i = 0; i < 90 && HeroChar.HPCurrent > 0; i++)
                game.Run("wait 1");
            game.Run("wait 3");
        }

        [Fact]
        public void InventoryPotionHealsQuickKeyDrinksAnotherAndDropLeavesTheItemOnTheGround()
        {
            using GameSession game = StartLocation("A1O2");
            // Three seconds among the goblins leave the hero hurt.
            game.Run("move Hero 0 0 17", "wait 3");
            int hurt = HeroChar.HPCurrent;
            Assert.True(hurt < HeroChar.GetMaxHealthPoints(), "the goblins hit the hero: " + hurt);

            int potions = Potions(true);
            // Opening the inventory selects its first entry, and show prints the UI texts.
            string shown = game.Run("key Inventory down", "frames 1", "key Inventory up", "frames 1", "show");
            Assert.Contains("detailsPanel/txtItemName \"Minor Healing Potion\"", shown);
            // The open inventory pauses the game.
            Assert.Equal(0f, Time.timeScale);
            // A double left click drinks the selected potion, which heals 18 here.
            game.Run("call detailsPanel BtnDoubleLeftClicked", "frames 1");
            Assert.Equal(hurt + 18, HeroChar.HPCurrent);
            Assert.Equal(potions - 1, Potions(true));

            int items = XQContext.Items.Count;
            // A double right click drops the selected mana potion at the hero's feet.
            game.Run("call listPanel TrySelectItemType PotionMP01", "call detailsPanel BtnDoubleRightClicked", "frames 1");
            Assert.Equal(items - 1, XQContext.Items.Count);
            PickableObject dropped = Assert.Single(Live<PickableObject>());
            Assert.Equal(XQConsts.ItemCardTypes.PotionMP01, dropped.ItemType);
            Assert.True(Vector3.Distance(dropped.transform.position, GameScene.Instance.heroController.transform.position) < 2f);

            // The quick key drinks a second healing potion even though the inventory is still
            // open.
            game.Run("key QuickHP down", "frames 1", "key QuickHP up", "frames 1");
            Assert.True(HeroChar.HPCurrent > hurt + 18);
            Assert.Equal(potions - 2, Potions(true));
            Assert.Contains("TxtPotionHPCount \"" + (potions - 2) + "\"", game.Run("show"));

            // The window closed, the game runs on: the dropped potion stays where it fell until the hero walks onto it.
            int manaPotions = Potions(false);
            game.Run("call GameInventoryWindow Hide", "wait 1");
            Assert.False(dropped.IsRemoved);
            Vector3 at = dropped.transform.position;
            // Invariant formatting keeps '.' as the decimal point whatever the machine's culture.
            game.Run(FormattableString.Invariant($"move Hero {at.x} {at.y} {at.z}"), "wait 1");
            Assert.True(dropped.IsRemoved);
            // Stepping onto the dropped potion puts it back among the mana potions.
            Assert.Equal(manaPotions + 1, Potions(false));
            game.AssertNoExceptions();
        }

        [Fact]
        public void TeleportScrollIsRefusedWithEnemiesNearAndTakesTheHeroToTheCampOnceTheyAreDead()
        {
            using GameSession game = StartLocation("A1O2");
            // With goblins near, the scroll's details show why it can't be used, and its use
            // button is left out.
            string shown = game.Run("key Inventory down", "frames 1", "key Inventory up", "frames 1",
                "call listPanel TrySelectItemType ScrollOfTeleportation", "show");
            Assert.Contains("\"You cannot teleport while enemies are near.\"", shown);
            Assert.DoesNotContain("btnDoubleLeft [button]", shown);
            // Clicking use anyway neither changes the scene nor spends the scroll.
            game.Run("call detailsPanel BtnDoubleLeftClicked", "wait 3");
            Assert.Equal("A1O2", SceneManager.GetActiveScene().name);
            Assert.Contains(XQContext.Items, item => item.ItemType == XQConsts.ItemCardTypes.ScrollOfTeleportation);

            game.Run("call scene KillAllEnemies false", "wait 1", "call listPanel TrySelectItemType ScrollOfTeleportation",
                "call detailsPanel BtnDoubleLeftClicked", "wait 6");
            // With the camp cleared, the scroll takes the hero to A1BASE, is spent, and the slot
            // is saved there.
            Assert.Equal("A1BASE", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(XQContext.Items, item => item.ItemType == XQConsts.ItemCardTypes.ScrollOfTeleportation);
            Assert.Equal("A1BASE", Saved().LocationId);
        }

        [Fact]
        public void KilledEnemiesDropLootThatTheHeroPicksUpByWalkingOntoIt()
        {
            using GameSession game = StartLocation("A1O2");
            int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;
            int equipments = XQContext.Equipments.Count, items = XQContext.Items.Count;
            // Every enemy's loot drops within a second of their deaths.
            game.Run("call scene KillAllEnemies false", "wait 1");
            PickableObject[] drops = Live<PickableObject>();
            Assert.NotEmpty(drops);
            // Every drop lies beyond z 18, where the camp is.
            Assert.All(drops, drop => Assert.True(drop.transform.position.z > 18f, "dropped where the goblins fell"));

            // Walking up to the drops: each flies to the hero and is picked up, the pickup panel naming what isn't gold.
            string shown = game.Run("axis Vertical 1", "wait 3", "axis Vertical 0");
            for (int i = 0; i < 12; i++)
                shown += game.Run("wait 0.5", "show");
            Assert.All(drops, drop => Assert.True(drop.IsRemoved));
            // Gold and arcanes from non-equipment drops go to the balances, while equipment and
            // inventory items are counted in their own lists.
            Assert.Equal(gold + drops.Where(d => d.ItemType == XQConsts.ItemCardTypes.GoldCoins && !d.IsEquipment).Sum(d => d.GoldAmount),
                XQContext.Slot.PlayerGold);
            Assert.Equal(arcanes + drops.Where(d => d.ItemType == XQConsts.ItemCardTypes.ArcaneStone && !d.IsEquipment).Sum(d => d.ArcanesAmount),
                XQContext.Slot.PlayerArcanes);
            Assert.Equal(equipments + drops.Count(d => d.IsEquipment), XQContext.Equipments.Count);
            Assert.Equal(items + drops.Count(d => !d.IsEquipment && d.ItemType.IsItemAddedToInventory()), XQContext.Items.Count);
            // The pickup panel has to show up only when something besides gold dropped.
            if (drops.Any(d => d.IsEquipment || d.ItemType != XQConsts.ItemCardTypes.GoldCoins))
                Assert.Contains("CanvasPickup/GamePickupPanel", shown);
            game.AssertNoExceptions();
        }

        [Fact]
        public void EnemiesKilledAreCountedInTheActForItsCompleteScreen()
        {
            using GameSession game = StartLocation("A1O2");
            Assert.Equal(0, XQContext.ActiveAct.EnemiesKilled);
            game.Run("call scene KillAllEnemies false", "frames 2");
            // Two frames after the kills the bodies are still in the scene, since an earlier test
            // shows removal takes seconds.
            int killed = Live<EnemyController>().Count(enemy => enemy.Char.Status == XQConsts.CharStatuses.Dead);
            Assert.True(killed > 0);
            Assert.Equal(killed, XQContext.ActiveAct.EnemiesKilled);
            game.AssertNoExceptions();
        }

        [Fact]
        public void AttackedBarrelBreaksAndDropsItsLootAndTheChestOpensWithItsLoot()
        {
            // Seeded before the session, so the barrel's loot roll comes from this sequence.
            XQGameContext.Rnd = new System.Random(2); // rolls under which the barrel holds loot (3 in 10 hold none)
            using GameSession game = StartLocation("A1O3P1_0");
            BreakableObject barrel = GameObject.Find("Barrel1").GetComponent<BreakableObject>();
            OpenableObject chest = GameObject.Find("Chest").GetComponent<OpenableObject>();

            // Up to the barrel (at -6, 0, 8), a blow: it breaks, its loot on the ground beside it.
            game.Run("move Hero -6 0 6.6", "wait 0.5", "key Attack down", "frames 2", "key Attack up", "wait 1");
            Assert.True(barrel.HasBeenOpened);
            // Breaking swaps the intact model for the broken one.
            Assert.True(barrel.BrokenObj.activeSelf && !barrel.FullObj.activeSelf);
            Assert.Contains(Live<PickableObject>(), loot => Vector3.Distance(loot.transform.position, barrel.transform.position) < 1f);

            // Up to the chest (at 6, 0, 8), a blow: it opens, its gold beside it.
            game.Run("move Hero 6 0 6.6", "wait 0.5", "key Attack down", "frames 2", "key Attack up", "wait 1");
            Assert.True(chest.HasBeenOpened);
            // An opened chest moves to the BreakablesOpened layer.
            Assert.Equal(LayerMask.NameToLayer("BreakablesOpened"), chest.gameObject.layer);
            Assert.Contains(Live<PickableObject>(), loot => loot.ItemType == XQConsts.ItemCardTypes.GoldCoins
                && Vector3.Distance(loot.transform.position, chest.transform.position) < 1f);
            game.AssertNoExceptions();
        }

        [Fact]
        public void WalkingUpToTheMerchantOpensItsWindowAndTheShopLoadsOverTheCamp()
        {
            using GameSession game = StartLocation("A1BASE");
            // Stepping onto the merchant's spot opens its window within two frames.
            game.Run("move Hero 10 0 10", "frames 2");
            Assert.True(GameObject.Find("Canvas_Merchant").GetComponent<GameMerchantWindow>().IsOpen);

            game.Run("call Canvas_Merchant ButtonShopClicked", "wait 3");
            // The shop loads on top of the camp, so two scenes are loaded while the camp's root is
            // deactivated.
            Assert.Equal(2, SceneManager.sceneCount);
            Assert.True(SceneManager.GetSceneByName("ShopScene").isLoaded);
            Assert.False(GameScene.Instance.gameObject.activeSelf, "the camp waits under the shop");
            Assert.Contains("ShopScene/equipmentListPanel/txtTitle \"Items for sale\"", game.Run("show"));
            game.AssertNoExceptions();
        }

        [Fact]
        public void KillsPastTheLevelThresholdShowTheLevelUpPanelWithPointsToSpend()
        {
            using GameSession game = StartLocation("A1O2");
            Assert.Equal(0, XQContext.Hero.AvailableStatsPoints);
            string shown = game.Run("call scene KillAllEnemies false", "frames 2", "show");

            // Clearing the camp takes a level 1 hero to exactly level 2.
            Assert.Equal(2, XQContext.Hero.CharLevel);
            Assert.Contains("Canvas_LevelUp/txtNewLevel \"2\"", shown);
            Assert.Contains("GameHeroInfoPanel/txtLevel \"2\"", shown);
            Assert.True(XQContext.Hero.AvailableStatsPoints > 0);
            Assert.True(Active("ImgLevelUp"), "the HUD marks the points to spend");
            // The level up panel hides itself within six seconds.
            game.Run("wait 6");
            Assert.False(Active("Canvas_LevelUp"));
            game.AssertNoExceptions();
        }

        [Fact]
        public void HeroKilledShowsGameOverReviveWithoutArcanesOffersThemAndReloadStartsTheLocationAgain()
        {
            using GameSession game = StartLocation("A1O2");
            Assert.DoesNotContain("Canvas_GameOver/", game.Run("show"));
            DieInTheCamp(game);
            string shown = game.Run("show");
            Assert.Contains("Canvas_GameOver/Win/txtTitle \"Game over\"", shown);
            // Reviving costs 10 arcanes, more than a new slot holds.
            Assert.Contains("Canvas_GameOver/Win/txtReviveArcanesCost \"10\"", shown);
            Assert.Equal(GameScene.GameStatuses.GameOver, GameScene.Instance.GameStatus);

            // Without the arcanes, the game asks whether to get more instead of reviving, and
            // stays in game over.
            shown = game.Run("call Canvas_GameOver ButtonReviveHeroClicked", "frames 1", "show");
            Assert.Contains("txtBody \"You do not have enough arcanes. Do you want to get more?\"", shown);
            Assert.Equal(GameScene.GameStatuses.GameOver, GameScene.Instance.GameStatus);
            // The confirm window is a prefab copy, so Unity names it with "(Clone)".
            game.Run("call CanvasWindowConfirmAlt(Clone) ButtonNoClicked", "frames 1");

            // Reloading starts the location again from its save, with the hero at full health.
            game.Run("call Canvas_GameOver ButtonReloadLastSaveClicked", "wait 6");
            Assert.Equal("A1O2", SceneManager.GetActiveScene().name);
            Assert.Equal(GameScene.GameStatuses.Normal, GameScene.Instance.GameStatus);
            Assert.Equal(HeroChar.GetMaxHealthPoints(), HeroChar.HPCurrent);
        }

        [Fact]
        public void ReviveWithEnoughArcanesCostsThemAndTheHeroPlaysOn()
        {
            using GameSession game = StartLocation("A1O2", slot => slot.PlayerArcanes = 12);
            DieInTheCamp(game);
            game.Run("call Canvas_GameOver ButtonReviveHeroClicked", "frames 2");

            Assert.Equal(2, XQContext.Slot.PlayerArcanes);
            Assert.True(HeroChar.HPCurrent > 0);
            Assert.Equal(GameScene.GameStatuses.Normal, GameScene.Instance.GameStatus);
            // The spent arcanes are saved to disk straight away.
            Assert.Equal(2, Saved().PlayerArcanes);
            game.AssertNoExceptions();
        }

        [Fact]
        public void PauseThenExitInTheCampSavesTheHerosPlaceAndGoesBackToTheMainMenu()
        {
            // The player started at the camp, past the menus.
            using GameSession game = new GameSession("A1BASE", GameSession.SaveNewHero(slot => XQContext.BeginPrimaryQuest("Q1_01P")));
            // Five seconds let the camp start; the hero then moves to (5, 0, -5) before the game
            // is paused.
            string shown = game.Run("wait 5", "call scene EnableUserIteraction true", "move Hero 5 0 -5", "frames 1", "key PauseGame down", "frames 1",
                "key PauseGame up", "frames 1", "show");
            Assert.Contains("GamePauseWindow/btnExitGame [button]", shown);
            Assert.Equal(0f, Time.timeScale);

            // In the camp, exiting needs no confirmation and saves the hero's exact position.
            shown = game.Run("call GamePauseWindow ButtonExitGameClicked", "wait 3", "show");
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
            Assert.Contains("btnContinueAdventure [button]", shown);
            SaveSlotStatus saved = Saved();
            Assert.Equal("A1BASE", saved.LocationId);
            Assert.Equal(XQConsts.SlotSaveTypes.CustomPosition, saved.SaveType);
            // Compared to one decimal place.
            Assert.Equal(5f, saved.SavedGameStatus.HeroPosX, 1);
            Assert.Equal(-5f, saved.SavedGameStatus.HeroPosZ, 1);
        }

        [Fact]
        public void ATutorialSlotSavedOnTheWayHomeContinuesFromTheMainMenuAndTheTutorialEnds()
        {
            // The tutorial played to its last task (the mace equipped, the logs picked up), then the game closed.
            string dataPath;
            using (GameSession tutorial = new GameSession())
            {
                // Starts at the first scene, begins a new adventure and plays the tutorial by
                // moving and waiting until its last task.
                tutorial.Run("wait 4", "call scene NewAdventureButtonClicked", "wait 30", "move Hero 8 0 0", "wait 16", "move Hero 0 0 15", "wait 11",
                    "move Hero 15 0 10", "wait 1", "move Hero 18 0 10", "wait 1", "move Hero 21 0 10", "wait 1");
                // Disposing the session resets the engine but keeps the data folder for the next
                // session.
                dataPath = tutorial.DataPath;
            }

            using GameSession game = new GameSession(dataPath: dataPath);
            // Continuing reloads A0BASE at the tutorial's last task.
            string shown = game.Run("wait 4", "call scene ContinueAdventureButtonClicked", "wait 10", "show");
            Assert.Equal("A0BASE", SceneManager.GetActiveScene().name);
            Assert.Contains("textTxtTaskDesc \"Return home\"", shown);
            game.AssertNoExceptions();
            // Walking home ends the tutorial and opens hero creation.
            game.Run("move Hero -8 0 0", "wait 11");
            Assert.Equal("HeroCreationScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ExitFromAFieldLocationAsksFirstAndLeavesTheLastSave()
        {
            using GameSession game = StartLocation("A1O2");
            string shown = game.Run("key PauseGame down", "frames 1", "key PauseGame up", "frames 1",
                "call GamePauseWindow ButtonExitGameClicked", "frames 2", "show");
            // In a field location, exiting asks first, since progress since the last save is lost.
            Assert.Contains("txtBody \"Exit the game? Progress since the last save will be lost.\"", shown);
            // Answering No keeps the location and closes the pause as well, so time runs again.
            game.Run("call CanvasWindowConfirmAlt(Clone) ButtonNoClicked", "wait 1");
            Assert.Equal("A1O2", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);

            game.Run("key PauseGame down", "frames 1", "key PauseGame up", "frames 1", "call GamePauseWindow ButtonExitGameClicked",
                "frames 2", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 3");
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
            // The save on disk is still the one made when the slot was created; exiting after Yes
            // writes no position save.
            Assert.Equal(XQConsts.SlotSaveTypes.TaskCompleted, Saved().SaveType);
        }
    }
}
