/*
 * Exercises hero management, the equipment shop, identification, sockets, ally hiring and respec
 * against a slot written to disk. Each test either starts one scene alone via new
 * GameSession(scene, dataPath) or starts A1BASE and opens the scene from the location by walking
 * the hero to a spot or pressing a key. OnSavedSlot builds that slot: act 1 begun, gold and
 * arcanes set, the caller's slot setup applied, then the save type set; the hero is named Aldric
 * before its own setup runs. Results are read from XQContext's live slot, or, for location tests,
 * from the disk slot reloaded through SavedSlot to show that the location saved when the opened
 * scene closed. Shown text is matched against strings from XRes.
 */
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Engine.Language.XRes;

namespace XQuestARPG1.Tests
{
    /// <summary>Hero management, shops, allies and respec: each scene started alone on a saved slot, or opened
    /// over the location A1BASE as the game opens it, the location saving the slot when it closes.</summary>
    public class ManagementTests
    {
        /// <summary>A slot made as the hero creation and act selection make it, saved, then loaded back from disk
        /// (what the main menu's Continue does) as the scene starts.</summary>
        static GameSession OnSavedSlot(string scene, int gold, Action<Zenvodor.XQuestARPG1.Domain.Chars.Hero> setUp = null, int arcanes = 0,
            Action<Zenvodor.XQuestARPG1.Domain.Status.SaveSlotStatus> slotSetUp = null)
        {
            // SaveNewHero takes the slot change first and the hero change second; the data path it
            // returns is the one the scene is started on.
            string dataPath = GameSession.SaveNewHero(slot =>
            {
                XQContext.BeginNewAct(QuestsHelper.GetActInfo(1));
                slot.PlayerGold = gold;
                slot.PlayerArcanes = arcanes;
                // The caller's change runs after act, gold and arcanes are set, so it may override
                // them, but before SaveType, which it cannot override.
                slotSetUp?.Invoke(slot);
                slot.SaveType = XQConsts.SlotSaveTypes.GameShop;
            }, hero =>
            {
                // Aldric is the name the rename test expects to survive a blank entry; a caller's
                // hero setup runs afterwards and may change it.
                hero.Name = "Aldric";
                setUp?.Invoke(hero);
            });
            // The named scene is started directly on that data path; for A1BASE, that is the
            // location itself.
            return new GameSession(scene, dataPath);
        }

        [Fact]
        public void StatPointsAreSpentAndCancelled()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0, h => h.AvailableStatsPoints = 3);
            // STR and INT are raised, then Cancel takes both raises back before DEX and CON are
            // raised, so two of the three points are spent.
            game.Run("wait 0.5", "call CharStatsPanel ButtonIncreaseSTRClicked", "call CharStatsPanel ButtonIncreaseINTClicked",
                "call CharStatsPanel ButtonCancelStatsClicked", "call CharStatsPanel ButtonIncreaseDEXClicked", "call CharStatsPanel ButtonIncreaseCONClicked");
            var hero = XQContext.Hero;
            // The tuple holds the resulting STR, INT, DEX and CON and the one point left of three:
            // only DEX and CON kept their raise.
            Assert.Equal((5, 0, 3, 4, 1), (hero.Stats.UserStr, hero.Stats.UserInt, hero.Stats.UserDex, hero.Stats.UserCon, hero.AvailableStatsPoints));
            // The details part shows its lists only while toggled on.
            Assert.DoesNotContain("gridStatsDetails", game.Run("show"));
            // Once toggled on, a cloned details row beginning with "Damage per second" appears in
            // the grid.
            Assert.Contains("gridStatsDetails/statsDetailsTextPrefab(Clone) \"Damage per second", game.Run("call CharStatsPanel ButtonStatsDetailsClicked", "show"));
        }

        [Fact]
        public void SpellIsLearnedWithASpellPointAndRefusedWithout()
        {
            // A level-4 hero with exactly one spell point; SelectFirstItem picks the first entry
            // in the tree, and before learning, the learn button is offered for it.
            using var game = OnSavedSlot("HeroManagementScene", 0, h => { h.CharLevel = 4; h.AvailableSpellPoints = 1; });
            string before = game.Run("wait 0.5", "call treePanel SelectFirstItem", "show");
            Assert.Contains("btnLearn [button]", before);
            game.Run("call detailsPanel BtnLearnClicked", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            // Learning, once confirmed, leaves ChargedHit at level 2 and spends the single point;
            // with none left, the learn button disappears from the same entry.
            Assert.Equal(2, XQContext.Hero.Spells.Single(s => s.SpellType == XQConsts.SpellCardTypes.ChargedHit).SpellLevel);
            Assert.Equal(0, XQContext.Hero.AvailableSpellPoints);
            Assert.DoesNotContain("btnLearn [button]", game.Run("call treePanel SelectFirstItem", "show"));
        }

        [Fact]
        public void HeroIsRenamedButNotToAnEmptyName()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0);
            // The typed name is three spaces; confirming must leave Aldric in place, so a
            // whitespace-only name is treated as empty.
            game.Run("wait 0.5", "call scene ButtonTabStatsClicked", "call scene ButtonEditCharNameClicked", "type txtEditName   ",
                "call editNameDialog ButtonConfirmClicked", "wait 1");
            Assert.Equal("Aldric", XQContext.Hero.Name);
            string shown = game.Run("type txtEditName Borin", "call editNameDialog ButtonConfirmClicked", "wait 1", "show");
            Assert.Equal("Borin", XQContext.Hero.Name);
            // The stats tab: the new name, and no points part for a hero without points.
            Assert.Contains("CharStatsPanel/txtCharName \"Borin\"", shown);
            // This hero got no stat points from setup, and then the points text must not be shown
            // at all.
            Assert.DoesNotContain("txtStatsPoints", shown);
        }

        [Fact]
        public void BackIsRefusedWithoutAWeapon()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0);
            // The weapon is taken off after the session is built but before the first command
            // runs, so the scene works with an unarmed hero.
            XQContext.Hero.UnequipItem(XQContext.Hero.Weapon);
            string shown = game.Run("wait 0.5", "call scene ButtonBackClicked", "wait 1", "show");
            Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("heroWarnWeapon"), shown);
            // The heroWarnWeapon text appears, and the scene's gold text still being listed shows
            // that Back did not leave the scene.
            Assert.Contains("HeroManagementScene/txtGold", shown);
        }

        [Fact]
        public void EquipmentIsBoughtSoldAndBoughtBack()
        {
            using var game = OnSavedSlot("ShopScene", 5000);
            // The first listed item is bought through the confirm dialog with 5000 gold.
            game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked",
                "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            // The bought item is taken to be the last one in the slot's list, and its GoldCost is
            // what must have been paid.
            var bought = XQContext.Slot.Equipments.Last();
            Assert.Equal(5000 - bought.GoldCost, XQContext.Slot.PlayerGold);
            var owned = XQContext.Slot.Equipments.ToList();
            // Selling needs no confirmation; the sold item is found as the single one missing from
            // the snapshot taken before the sale.
            game.Run("call scene ButtonTabSellClicked", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked");
            var sold = Assert.Single(owned.Except(XQContext.Slot.Equipments));
            int afterSale = XQContext.Slot.PlayerGold;
            game.Run("call BtnBuyBack OnButtonClick", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked");
            Assert.Contains(sold, XQContext.Slot.Equipments);
            // Buying back charges the item's SellCost, not its GoldCost.
            Assert.Equal(afterSale - sold.SellCost, XQContext.Slot.PlayerGold);
        }

        [Fact]
        public void PurchaseWithoutGoldOffersThePurchaseDialog()
        {
            using var game = OnSavedSlot("ShopScene", 10);
            int owned = XQContext.Slot.Equipments.Count;
            string shown = game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call equipmentDetailsPanel BtnSingleClicked", "show");
            Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("shopNotEnoughGold"), shown);
            // With 10 gold, the shopNotEnoughGold text appears and both the equipment count and
            // the gold stay as they were.
            Assert.Equal((owned, 10), (XQContext.Slot.Equipments.Count, XQContext.Slot.PlayerGold));
        }

        [Theory]
        [InlineData(5000, 20, false)]
        [InlineData(5000, 0, true)]
        public void ItemIsIdentifiedForGoldAndArcanesAndRefusedWithout(int gold, int arcanes, bool refused)
        {
            // An unidentified rare Sword07 is added to the slot; LevelHelper below supplies both
            // of its identify costs.
            var item = new Zenvodor.XQuestARPG1.Domain.Cards.GameCardEquipment(XQConsts.EquipCardTypes.Sword07, XQConsts.EquipRarities.C_Rare) { IsUnidentified = true };
            using var game = OnSavedSlot("ShopIdentifyScene", gold, null, arcanes, slot => slot.Equipments.Add(item));
            LevelHelper.GetIdentifyItemCosts(item, out int goldCost, out int arcanesCost);
            string shown = game.Run("wait 0.5", "call equipmentListPanel SelectItemAtIndex 0", "call identifyDetailsPanel BtnSingleClicked",
                "show", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            var owned = XQContext.Slot.Equipments.Single(e => e.EquipmentType == XQConsts.EquipCardTypes.Sword07);
            if (refused)
                Assert.Contains(Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("shopnotenoughgoldorarcanes"), shown);
            Assert.Equal(refused, owned.IsUnidentified);
            // With 5000 gold and 20 arcanes, both costs are paid and the flag clears; with 0
            // arcanes, the gold-or-arcanes message shows and gold, arcanes and the flag stay
            // unchanged.
            Assert.Equal(refused ? (gold, arcanes) : (gold - goldCost, arcanes - arcanesCost), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
        }

        /// <summary>The slot as saved on disk, loaded back as the main menu's Continue loads it.</summary>
        static SaveSlotStatus SavedSlot()
        {
            // Reset so that Initialize runs again; the returned slot is then the one loaded from
            // SavedSlotsInfos[0], the slot OnSavedSlot saved.
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.LoadSavedSlot(XQContext.Slots.SavedSlotsInfos[0]);
            return XQContext.Slot;
        }

        static GameCardEquipment SocketedSword(SaveSlotStatus slot)
        {
            // Two suffix slots, one filled by a level-2 crit_pct affix, plus one level-1 dmg_pct
            // gem among the slot's loose affixes: one free socket and one gem to put in it.
            var sword = new GameCardEquipment(XQConsts.EquipCardTypes.Sword07, XQConsts.EquipRarities.C_Rare) { SuffixesSlots = 2 };
            sword.Suffixes.Add(new EquipmentAffix { Type = XQConsts.EquipmentAffixesTypes.crit_pct, Level = 2, Value = 4 });
            slot.Equipments.Add(sword);
            slot.Affixes = new System.Collections.Generic.List<EquipmentAffix> { new EquipmentAffix { Type = XQConsts.EquipmentAffixesTypes.dmg_pct, Level = 1, Value = 5 } };
            return sword;
        }

        [Fact]
        public void EquipmentIsComparedEquippedAndUnequippedAndTheLocationSavesIt()
        {
            // A level-2 hero who owns an extra Sword02, the item the compare dialog names "Rusty
            // Sword".
            using var game = OnSavedSlot("A1BASE", 0, h => h.CharLevel = 2, 0, slot => slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword02)));
            // The HeroManagement key, pressed and released, opens hero management over the
            // location; the first listed item's left double button opens the compare dialog.
            game.Run("wait 1", "key HeroManagement down", "frames 1", "key HeroManagement up", "wait 2", "call listPanel SelectItemAtIndex 0",
                "call detailsPanel BtnDoubleLeftClicked", "wait 1");
            Assert.Contains("compareDlg/DetailsPanel/txtItemName \"Rusty Sword\"", game.Run("show"));
            // The sword is equipped from the compare dialog, the body item is taken off through
            // its slot button, and Back closes the scene; a scene count of one means hero
            // management was unloaded.
            game.Run("call DetailsPanel BtnSingleClicked", "wait 1", "call detailsPanel BtnDoubleRightClicked", "wait 0.5",
                "call slotBody OnButtonClick", "call detailsPanel BtnSingleClicked", "call HeroManagementScene ButtonBackClicked", "wait 1");
            Assert.Equal(1, SceneManager.sceneCount);
            game.AssertNoExceptions();
            var hero = SavedSlot().Hero;
            // Read from disk: Sword02 is the weapon and the body slot is empty, so the location
            // saved the changes when the scene closed.
            Assert.Equal((XQConsts.EquipCardTypes.Sword02, null), (hero.Weapon.EquipmentType, hero.EquipmentSlots.Get(XQConsts.EquipSlots.Body)));
        }

        [Fact]
        public void QuestLogListsActiveAndCompletedQuests()
        {
            using var game = OnSavedSlot("HeroManagementScene", 0, null, 0,
                slot => slot.CompletedQuests.Add(new CompletedQuestStatus { QuestId = "Q1_02S", CompletedTime = DateTime.Now }));
            string active = game.Run("wait 0.5", "call scene ButtonTabQuestsClicked", "show");
            Assert.Contains("questList/GridItems/ItemPrefab(Clone)/txtQuestTitle \"The Spider Cave\"", active);
            Assert.Contains("taskList/GridTasks/TaskItemPrefab(Clone)/txtTaskTitle \"Go to the oasis\"", active);
            string completed = game.Run("call questsPanel ButtonCompletedClicked", "frames 1", "show");
            Assert.Contains("txtQuestTitle \"Vermin in the Ruins\"", completed);
            Assert.DoesNotContain("The Spider Cave", completed);
            Assert.Contains("TaskItemPrefab(Clone)/txtTaskTitleCompleted \"Kill the creatures in the ruins\"", completed);
            // The completed view shows tasks only with the txtTaskTitleCompleted field, never with
            // the plain txtTaskTitle.
            Assert.DoesNotContain("/txtTaskTitle \"", completed);
        }

        [Theory]
        [InlineData(5000, 0, true)]
        [InlineData(10, 0, false)]
        [InlineData(5000, 5, false)]
        public void ConsumableIsBoughtForGoldAndRefusedWithoutGoldOrInventorySpace(int gold, int extraItems, bool bought)
        {
            using var game = OnSavedSlot("ShopScene", gold, null, 0,
                slot => slot.Items.AddRange(Enumerable.Range(0, extraItems).Select(i => new GameCardItem(XQConsts.ItemCardTypes.ScrollOfTeleportation))));
            int owned = XQContext.Slot.Items.Count;
            // The category is chosen by index [9] among the cloned category buttons.
            string shown = game.Run("wait 0.5", "call CategoryButtonPrefab(Clone)[9] OnButtonClick", "call itemsDetailsPanel BtnSingleClicked", "show");
            var potion = XQContext.Slot.Items.Last();
            // The last item is read even when nothing was bought; its GoldCost only enters the
            // expected values when bought is true.
            Assert.Equal(bought ? (owned + 1, gold - potion.GoldCost) : (owned, gold), (XQContext.Slot.Items.Count, XQContext.Slot.PlayerGold));
            Assert.Equal(gold == 10, shown.Contains(GetString("shopNotEnoughGold")));
        }

        [Fact]
        public void GemIsInfusedAtTheMerchantForGoldAndTheLocationSavesIt()
        {
            // Captured from inside the slot setup, since the sword is only made while the slot is
            // being built.
            GameCardEquipment sword = null;
            using var game = OnSavedSlot("A1BASE", 5000, null, 0, slot => sword = SocketedSword(slot));
            // The hero walks to the merchant at (10,0,10) and opens the sockets scene; the first
            // gem is infused and confirmed, then Back returns to the location.
            game.Run("wait 1", "move Hero 10 0 10", "wait 1", "call Canvas_Merchant ButtonSocketsClicked", "wait 2",
                "call gemsListPanel SelectFirstItem", "call gemDetailsPanel BtnSingleClicked", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked",
                "wait 0.5", "call ShopSocketsScene ButtonBackClicked", "wait 1");
            game.AssertNoExceptions();
            var slot = SavedSlot();
            var saved = slot.Equipments.Single(e => e.AssignedCardId == sword.AssignedCardId);
            Assert.Equal(new[] { XQConsts.EquipmentAffixesTypes.crit_pct, XQConsts.EquipmentAffixesTypes.dmg_pct }, saved.Suffixes.Select(a => a.Type));
            Assert.Empty(slot.Affixes);
            // On disk, dmg_pct follows crit_pct on the sword, no loose affix is left, and 1000 of
            // the 5000 gold was paid.
            Assert.Equal(4000, slot.PlayerGold);
        }

        [Theory]
        [InlineData(false, 999, 0, false)]
        [InlineData(true, 0, 2, true)]
        [InlineData(true, 0, 1, false)]
        public void AffixIsExtractedForArcanesAndSocketingIsRefusedWithoutThem(bool extract, int gold, int arcanes, bool done)
        {
            GameCardEquipment sword = null;
            using var game = OnSavedSlot("ShopSocketsScene", gold, null, arcanes, slot => sword = SocketedSword(slot));
            // The sword is looked up again by AssignedCardId in the slot the scene runs on, so the
            // asserts read the instance that scene changes.
            sword = XQContext.Slot.Equipments.Single(e => e.AssignedCardId == sword.AssignedCardId);
            string shown = game.Run("wait 0.5", extract ? "call scene ButtonTabExtractClicked" : "frames 1", "call gemsListPanel SelectFirstItem",
                "call gemDetailsPanel BtnSingleClicked", "show", "call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 0.5");
            // If refused, 1 suffix remains; an extraction takes crit_pct out, leaving 0; a
            // socketing puts dmg_pct in, making 2. The loose affixes are 2 minus that count.
            int socketed = !done ? 1 : extract ? 0 : 2;
            Assert.Equal((socketed, 2 - socketed), (sword.Suffixes.Count, XQContext.Slot.Affixes.Count));
            // Gold is never spent in these cases; only the 2-arcane extraction succeeds, and it
            // uses both arcanes, ending at 0.
            Assert.Equal(done ? (gold, 0) : (gold, arcanes), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
            Assert.Equal(!done, shown.Contains(GetString("shopnotenoughgoldorarcanes")));
            // SelectFirstItem must leave a selection in either tab, so the no-selection text never
            // shows.
            Assert.DoesNotContain("txtInfoNoSelection", shown);
        }

        [Fact]
        public void AllyIsHiredForGoldAndArcanesAndTheLocationSavesAndReinitsIt()
        {
            using var game = OnSavedSlot("A1BASE", 50000, null, 10);
            // Moving to (20,0,-20) brings up a confirm window; answering yes opens
            // AllySelectionScene, which shows the gold with thousands separators.
            game.Run("wait 1", "move Hero 20 0 -20", "frames 2");
            string shown = game.Run("call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "wait 2", "show");
            Assert.Contains("PlayerGoldArcanesPanel/txtGold \"50,000\"", shown);
            // Next, next, then previous lands one step past the starting ally; the asserts below
            // expect wizard1 there.
            game.Run("call AllySelectionScene NextAllyClicked",
                "call AllySelectionScene NextAllyClicked", "call AllySelectionScene PrevAllyClicked", "call statsPanel ButtonHireClicked");
            var ally = new Zenvodor.XQuestARPG1.Domain.Chars.Ally(XQConsts.AllyTypes.wizard1, 1);
            // The expected price text is formatted the way the scene formats it: the gold cost
            // with thousands separators, then the allyHireGold string.
            Assert.Contains(ally.HireGoldCost.ToString("#,##0") + " " + GetString("allyHireGold"), game.Run("show"));
            shown = game.Run("call CanvasWindowConfirmAlt(Clone) ButtonYesClicked", "show");
            Assert.Contains($"PlayerGoldArcanesPanel/txtArcanes \"{10 - ally.HireArcanesCost}\"", shown);
            game.Run("call AllySelectionScene ButtonBackClicked", "wait 1");
            // Back reinitialises the location's ally controller with the hired wizard1; the disk
            // slot below holds it, with both costs deducted.
            Assert.Equal(XQConsts.AllyTypes.wizard1, GameScene.Instance.allyController.Ally.AllyType);
            game.AssertNoExceptions();
            var slot = SavedSlot();
            Assert.Equal((XQConsts.AllyTypes.wizard1, 50000 - ally.HireGoldCost, 10 - ally.HireArcanesCost),
                (slot.Ally.AllyType, slot.PlayerGold, slot.PlayerArcanes));
        }

        [Theory]
        [InlineData(false, 100, false)]
        [InlineData(true, 0, true)]
        public void AllyHiredBeforeIsFreeAndOthersAreRefusedWithoutGold(bool hiredBefore, int gold, bool hired)
        {
            // HiredAllies holds barbarian1 only when hiredBefore is true; otherwise it is null.
            using var game = OnSavedSlot("AllySelectionScene", gold, null, 0, slot => slot.HiredAllies = hiredBefore
                ? new System.Collections.Generic.List<Zenvodor.XQuestARPG1.Domain.HiredAllyStatus> { new Zenvodor.XQuestARPG1.Domain.HiredAllyStatus { AllyType = XQConsts.AllyTypes.barbarian1 } } : null);
            string shown = game.Run("wait 0.5", "call statsPanel ButtonHireClicked", "show");
            Assert.Equal(hired, XQContext.Ally.AllyType == XQConsts.AllyTypes.barbarian1);
            // Gold and arcanes never change: in one case the earlier hire makes the ally free, in
            // the other the hire is refused with 100 gold.
            Assert.Equal((gold, 0), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
            Assert.Equal(!hired, shown.Contains(GetString("shopnotenoughgoldorarcanes")));
        }

        [Fact]
        public void RespecResetsStatsAndSkillsForTheActsArcanesThenHeroManagementAndTheLocationSaves()
        {
            // Act 2 with 10 arcanes; points adds the free points to the four user stats, the total
            // a reset must give back.
            using var game = OnSavedSlot("A1BASE", 0, null, 10, slot => slot.ActiveAct.ActNumber = 2);
            var stats = XQContext.Hero.Stats;
            int points = XQContext.Hero.AvailableStatsPoints + stats.UserStr + stats.UserInt + stats.UserDex + stats.UserCon;
            // At (-10,0,-10), the respec trainer lists 8 arcanes as the act-2 cost to reset stats
            // and skills, leaving 2 of 10.
            Assert.Contains("Canvas_Respec/Win/txtCostStatsAndSkills \"8\"", game.Run("wait 1", "move Hero -10 0 -10", "wait 1", "show"));
            string shown = game.Run("call Canvas_Respec RespecStatsAndSkillsClicked", "wait 2", "show");
            Assert.Contains("HeroManagementScene/statsPanel/CharStatsPanel/pnlStatsPoints/txtStatsPoints \"" + points + "\"", shown);
            shown = game.Run("call HeroManagementScene ButtonBackClicked", "wait 1", "show");
            game.AssertNoExceptions();
            Assert.DoesNotContain("txtCost", shown);
            // Back returns the hero to (-10,0,-7), three units off on z from where it stood, as
            // after the shop.
            Assert.Equal(new UnityEngine.Vector3(-10, 0, -7), GameScene.Instance.heroController.transform.position);
            Assert.True(GameScene.Instance.IsInputEnabled, "the trainer's window stays closed");
            var hero = SavedSlot().Hero;
            // The HUD's bars: health and magic kept to the lower maximums the reset stats give.
            Assert.Contains($"hpBar/Value \"{hero.HPCurrent}/{hero.GetMaxHealthPoints()}\"", shown);
            Assert.Contains($"mpBar/Value \"{hero.MPCurrent}/{hero.GetMaxMagicPoints()}\"", shown);
            Assert.True(hero.HPCurrent <= hero.GetMaxHealthPoints() && hero.MPCurrent <= hero.GetMaxMagicPoints());
            // After the reset: no user STR, every point free again, one spell point, no spells,
            // and 10 - 8 = 2 arcanes left.
            Assert.Equal((0, points, 1, 0, 2), (hero.Stats.UserStr, hero.AvailableStatsPoints, hero.AvailableSpellPoints, hero.Spells.Count, XQContext.Slot.PlayerArcanes));
        }

        [Fact]
        public void RespecIsRefusedWithoutArcanes()
        {
            // Four arcanes are not enough for RespecStats in act 2 even with 50000 gold: the
            // gamenoarcanes text shows, no scene opens over the location, and the arcanes stay at
            // 4.
            using var game = OnSavedSlot("A1BASE", 50000, null, 4, slot => slot.ActiveAct.ActNumber = 2);
            string shown = game.Run("wait 1", "move Hero -10 0 -10", "wait 1", "call Canvas_Respec RespecStatsClicked", "wait 2", "show");
            Assert.Contains(GetString("gamenoarcanes"), shown);
            Assert.Equal(1, SceneManager.sceneCount);
            Assert.Equal(4, XQContext.Slot.PlayerArcanes);
        }
    }
}
