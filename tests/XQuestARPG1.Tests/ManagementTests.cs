using System;
using System.IO;
using System.Linq;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;

namespace XQuestARPG1.Tests
{
    /// <summary>Hero management and shops (issue 8), each scene started alone on a saved slot.</summary>
    public class ManagementTests
    {
        /// <summary>A slot made as the hero creation and act selection make it, saved, then loaded back from disk
        /// (what the main menu's Continue does), before the scene starts.</summary>
        static GameSession OnSavedSlot(string scene, int gold, Action<Zenvodor.XQuestARPG1.Domain.Chars.Hero> setUp = null, int arcanes = 0,
            Action<Zenvodor.XQuestARPG1.Domain.Status.SaveSlotStatus> slotSetUp = null)
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            var hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            hero.Name = "Aldric";
            setUp?.Invoke(hero);
            XQContext.TutorialCompleted(hero, 0);
            XQContext.BeginNewAct(QuestsHelper.GetActInfo(1));
            XQContext.Slot.PlayerGold = gold;
            XQContext.Slot.PlayerArcanes = arcanes;
            slotSetUp?.Invoke(XQContext.Slot);
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.GameShop);
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.LoadSavedSlot(XQContext.Slots.SavedSlotsInfos[0]);
            return new GameSession(scene, dataPath);
        }

        [Fact]
        public void StatPointsAreSpentAndCancelled()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0, h => h.AvailableStatsPoints = 3);
            game.Run("wait 0.5", "call CharStatsPanel ButtonIncreaseSTRClicked", "call CharStatsPanel ButtonIncreaseINTClicked",
                "call CharStatsPanel ButtonCancelStatsClicked", "call CharStatsPanel ButtonIncreaseDEXClicked", "call CharStatsPanel ButtonIncreaseCONClicked");
            var hero = XQContext.Hero;
            Assert.Equal((5, 0, 3, 4, 1), (hero.Stats.UserStr, hero.Stats.UserInt, hero.Stats.UserDex, hero.Stats.UserCon, hero.AvailableStatsPoints));
        }

        [Fact]
        public void SpellIsLearnedWithASpellPointAndRefusedWithout()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0, h => { h.CharLevel = 4; h.AvailableSpellPoints = 1; });
            string before = game.Run("wait 0.5", "call treePanel SelectFirstItem", "show");
            Assert.Contains("btnLearn [button]", before);
            game.Run("call detailsPanel BtnLearnClicked", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            Assert.Equal(2, XQContext.Hero.Spells.Single(s => s.SpellType == XQConsts.SpellCardTypes.ChargedHit).SpellLevel);
            Assert.Equal(0, XQContext.Hero.AvailableSpellPoints);
            Assert.DoesNotContain("btnLearn [button]", game.Run("call treePanel SelectFirstItem", "show"));
        }

        [Fact]
        public void HeroIsRenamedButNotToAnEmptyName()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0);
            game.Run("wait 0.5", "call scene ButtonEditCharNameClicked", "type txtEditName   ", "call editNameDialog ButtonConfirmClicked", "wait 1");
            Assert.Equal("Aldric", XQContext.Hero.Name);
            game.Run("type txtEditName Borin", "call editNameDialog ButtonConfirmClicked", "wait 1");
            Assert.Equal("Borin", XQContext.Hero.Name);
        }

        [Fact]
        public void BackIsRefusedWithoutAWeapon()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0);
            XQContext.Hero.UnequipItem(XQContext.Hero.Weapon);
            string shown = game.Run("wait 0.5", "call scene ButtonBackClicked", "wait 1", "show");
            Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("heroWarnWeapon"), shown);
            Assert.Contains("HeroManagementScene/txtGold", shown);
        }

        [Fact]
        public void EquipmentIsBoughtSoldAndBoughtBack()
        {
            using var game = OnSavedSlot("ShopScene", 5000);
            game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked",
                "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            var bought = XQContext.Slot.Equipments.Last();
            Assert.Equal(5000 - bought.GoldCost, XQContext.Slot.PlayerGold);
            var owned = XQContext.Slot.Equipments.ToList();
            game.Run("call scene ButtonTabSellClicked", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked");
            var sold = Assert.Single(owned.Except(XQContext.Slot.Equipments));
            int afterSale = XQContext.Slot.PlayerGold;
            game.Run("call BtnBuyBack OnButtonClick", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked");
            Assert.Contains(sold, XQContext.Slot.Equipments);
            Assert.Equal(afterSale - sold.SellCost, XQContext.Slot.PlayerGold);
        }

        [Fact]
        public void PurchaseWithoutGoldOffersThePurchaseDialog()
        {
            using var game = OnSavedSlot("ShopScene", 10);
            int owned = XQContext.Slot.Equipments.Count;
            string shown = game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked", "show");
            Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("shopNotEnoughGold"), shown);
            Assert.Equal((owned, 10), (XQContext.Slot.Equipments.Count, XQContext.Slot.PlayerGold));
        }

        [Theory]
        [InlineData(5000, 20, false)]
        [InlineData(5000, 0, true)]
        public void ItemIsIdentifiedForGoldAndArcanesAndRefusedWithout(int gold, int arcanes, bool refused)
        {
            var item = new Zenvodor.XQuestARPG1.Domain.Cards.GameCardEquipment(XQConsts.EquipCardTypes.Sword07, XQConsts.EquipRarities.C_Rare) { IsUnidentified = true };
            using var game = OnSavedSlot("ShopIdentifyScene", gold, null, arcanes, slot => slot.Equipments.Add(item));
            LevelHelper.GetIdentifyItemCosts(item, out int goldCost, out int arcanesCost);
            string shown = game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call identifyDetailsPanel BtnSingleClicked",
                "show", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            var owned = XQContext.Slot.Equipments.Single(e => e.EquipmentType == XQConsts.EquipCardTypes.Sword07);
            if (refused)
                Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("shopnotenoughgoldorarcanes"), shown);
            Assert.Equal(refused, owned.IsUnidentified);
            Assert.Equal(refused ? (gold, arcanes) : (gold - goldCost, arcanes - arcanesCost), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
        }
    }
}
