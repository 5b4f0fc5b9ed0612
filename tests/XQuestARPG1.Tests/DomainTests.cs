/*
 * Calls the game's domain directly, without playing a scene: saving and reloading a slot,
 * equipment drops, the combat handler's damage rules, quest, side-quest and act progression, act
 * locks, language lookups, selling and identifying. Each test instance gets its own data folder
 * from GameSession.NewContext, built when the instance is constructed. Most tests then call
 * StartNewGame, which saves a hero slot into that same folder. Because XQContext, XQGameContext
 * and GameScene.Instance are static, Dispose resets the engine loop, the scene instance and the
 * random generator and deletes the folder, so no state carries over to the next test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Handlers;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace XQuestARPG1.Tests
{
    /// <summary>The game's domain as the screens call it: XQContext, the helpers, the handlers, the language classes.</summary>
    public sealed class DomainTests : IDisposable
    {
        // A fresh data folder, then the context loaded from it as the splash screen does on a first start.
        readonly string dataPath = GameSession.NewContext();

        /// <summary>
        /// Runs after every test, whether it passed or failed.
        /// </summary>
        public void Dispose()
        {
            EngineLoop.Reset();
            GameScene.Instance = null;
            // A new unseeded generator replaces any seeded one a test installed.
            XQGameContext.Rnd = new System.Random();
            // An IOException, such as a file still held open, leaves the folder in place instead
            // of failing the test.
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        // The new game without tutorial, as the main menu and the hero creation screen start it.
        Hero StartNewGame()
        {
            // Passing this instance's dataPath makes SaveNewHero's NewContext reuse the folder
            // Dispose deletes; the slot starts in act 1 at A1BASE.
            GameSession.SaveNewHero(dataPath: dataPath);
            // The hero is read back from the static context after hero creation has confirmed it.
            return XQContext.Hero;
        }

        [Fact]
        public void NewSlotSavedReloadsWithTheSameHeroGoldAndItems()
        {
            Hero hero = StartNewGame();
            XQContext.Slot.PlayerGold = 1234;
            XQContext.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionHP03));
            // Gold and an extra potion are changed before saving, so the reload has to carry
            // changes made after hero creation.
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            string slotId = XQContext.Slot.SlotId;
            var items = XQContext.Items.Select(x => x.ItemType).ToList();
            var equips = XQContext.Equipments.Select(x => x.EquipmentType).ToList();

            // With the in-memory slot cleared and the slots list reloaded, every value below has
            // to come from the files on disk.
            XQContext.Slot = null;
            XQContext.ReloadSlots();
            // Exactly one saved slot, because each test starts on a fresh data folder.
            var info = Assert.Single(XQContext.Slots.SavedSlotsInfos);
            Assert.Equal(slotId, info.SlotId);
            Assert.Equal(hero.Name, info.Hero.Name);
            XQContext.LoadSavedSlot(info);

            Assert.Equal(hero.Name, XQContext.Hero.Name);
            Assert.Equal(hero.Stats.UserStr, XQContext.Hero.Stats.UserStr);
            Assert.Equal(1234, XQContext.Slot.PlayerGold);
            Assert.Equal(items, XQContext.Items.Select(x => x.ItemType).ToList());
            Assert.Equal(equips, XQContext.Equipments.Select(x => x.EquipmentType).ToList());
            Assert.Equal("A1BASE", XQContext.LocationId);
            // The worn weapon is the inventory's card again, not a loose copy.
            Assert.Contains(XQContext.Hero.Weapon, XQContext.Equipments);
        }

        [Fact]
        public void EquipmentDropForAnAreaLevelIsInItsRangeWithItsAffixes()
        {
            StartNewGame();
            // A level 1 hero in A1O1P1 is rewarded at area level 2; the drop ranges below are
            // measured from it.
            int areaLevel = LevelHelper.GetRewardAreaLevel(XQContext.Hero, "A1O1P1");
            Assert.Equal(2, areaLevel); // a level 1 hero in a cave rewarding levels 2-4
            // Only the grade is set, since a boss kill is the source passed to the drop roll.
            var boss = new Enemy { EnemyGrade = XQConsts.EnemiesGrades.boss };
            // A fixed seed makes the 60 kills below drop the same items on every run.
            XQGameContext.Rnd = new System.Random(7);

            int found = 0, withAffixes = 0;
            for (int kill = 0; kill < 60; kill++)
            {
                // Drops of other kinds, such as gold or items, are skipped; only equipment is
                // checked.
                foreach (var drop in ItemSearchHandler.GetDroppedItem("A1O1P1", XQContext.Hero, XQConsts.DropItemsSource.MonsterKill, boss, null)
                    .Where(x => x.ResultType == ItemDropResult.ResultTypes.Equipment))
                {
                    found++;
                    // Picked up as the game scene does.
                    var equip = new GameCardEquipment(drop.FoundEquipmentType, drop.FoundEquipmentRarity, drop.FoundEquipmentSetNumber, drop.FoundEquipmentIsUnidentified);
                    equip.InitAffixes(drop.FoundEquipmentAffixesSlots, drop.FoundEquipmentAffixesCount);

                    // A drop's required hero level falls between 30 below and 6 above the area
                    // level: from -28 to 8 here.
                    Assert.InRange(equip.MinHeroLevel, areaLevel - 30, areaLevel + 6);
                    Assert.InRange(drop.FoundEquipmentAffixesSlots, 0, 4);
                    Assert.InRange(drop.FoundEquipmentAffixesCount, 0, drop.FoundEquipmentAffixesSlots);
                    Assert.Equal(drop.FoundEquipmentAffixesCount, equip.Suffixes.Count);
                    Assert.Equal(drop.FoundEquipmentAffixesSlots, equip.SuffixesSlots);
                    // The rarity is never rolled on its own: CardsHelper derives it from the slot
                    // and affix counts.
                    Assert.Equal(CardsHelper.GetEquipmentRarity(drop.FoundEquipmentAffixesSlots, drop.FoundEquipmentAffixesCount), drop.FoundEquipmentRarity);
                    if (equip.Suffixes.Count > 0) withAffixes++;
                }
            }
            // Out of 60 boss kills, more than 20 must yield equipment, and at least one of those
            // must carry affixes.
            Assert.True(found > 20, "boss kills drop equipment");
            Assert.True(withAffixes > 0, "some drops carry affixes");
        }

        [Fact]
        public void HitDamageFollowsCritBlockElementalAndArmorRules()
        {
            // Attacker: a hero with a fixed 20 damage weapon carrying +7 fire and +90% crit.
            var attackerHero = new Hero();
            var weapon = new GameCardEquipment(XQConsts.EquipCardTypes.Sword01);
            // Equal min and max damage take the damage roll out of the result.
            weapon.Effects.DamageMin = weapon.Effects.DamageMax = 20;
            weapon.Suffixes.Add(new EquipmentAffix { Type = XQConsts.EquipmentAffixesTypes.firedmgV_pct, Value = 7 });
            weapon.Suffixes.Add(new EquipmentAffix { Type = XQConsts.EquipmentAffixesTypes.crit_pct, Value = 90 });
            attackerHero.EquipmentSlots = new Zenvodor.XQuestARPG1.Domain.Character.CharEquipmentSlots();
            attackerHero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, weapon);

            // Target: a hero whose only gear is a shield blocking always, with 250 armor (50% damage reduction).
            var targetHero = new Hero();
            var shield = new GameCardEquipment(XQConsts.EquipCardTypes.Shield01);
            // A 100% block chance means the block draw never decides the outcome.
            shield.Effects.BlockPct = 100;
            shield.Effects.ArmorClass = 250;
            targetHero.EquipmentSlots = new Zenvodor.XQuestARPG1.Domain.Character.CharEquipmentSlots();
            targetHero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponSecondary, shield);
            targetHero.HPCurrent = 10000;

            // Controllers on an inactive object: the handler's rules run, no scene starts.
            var go = new GameObject("combat");
            // On an inactive object, AddComponent does not run the components' Awake, so only the
            // fields set by hand below are in play.
            go.SetActive(false);
            var scene = go.AddComponent<A1O1P1Scene>();
            scene.camera = go.AddComponent<SimpleRpgCamera>();
            scene.Pool = go.AddComponent<Assets.Scripts.Engine.PoolManager>();
            scene.ScoreFlashCharacter = go.AddComponent<ScoreFlash>();
            GameScene.Instance = scene;
            var attacker = go.AddComponent<HeroController>();
            attacker.Char = attackerHero;
            var target = new GameObject("target");
            target.SetActive(false);
            var targetController = target.AddComponent<HeroController>();
            targetController.Char = targetHero;
            targetController.sounds = new CharSounds(targetController);

            // The draws the handler makes, in its order: miss, dodge, damage, crit, block (always, at 100%).
            // The first seed whose draws give a critical hit, neither missed nor dodged.
            int[] minMax = attackerHero.GetCurrentDamage();
            // This is the precondition for the damage draw returning the same value under any
            // seed.
            Assert.Equal(minMax[0], minMax[1]);
            // Each candidate seed is replayed on a mirror Random in the handler's draw order: no
            // miss, no dodge, the damage draw, then a crit. First throws if no seed in 1..100
            // qualifies.
            int seed = Enumerable.Range(1, 100).First(s =>
            {
                var mirror = new System.Random(s);
                return mirror.Next(101) > attackerHero.GetMissPct() && mirror.Next(101) > targetHero.GetDodgePct()
                    && mirror.Next(minMax[0], minMax[1] + 1) == minMax[0] && mirror.Next(101) <= attackerHero.GetCriticalPct();
            });
            int damage = minMax[0];

            // Traced for 20 damage: a crit makes 30, the block removes 9 to leave 21, fire adds 7
            // for 28, and armor halves that to 14, so HP ends at 9986.
            int expected = Convert.ToInt32(damage * 1.5f);   // critical hit
            expected -= Convert.ToInt32(expected * 0.3f);    // blocked: 30% less
            expected += 7;                                   // fire damage
            // 250 × 0.004 = 1, and 1 / (1 + 1) = 0.5.
            expected -= (int)(expected * 0.5f);              // armor 250: 250*0.004/(1+250*0.004)

            // The same seed as the mirror, so the handler's draws repeat the ones checked above.
            XQGameContext.Rnd = new System.Random(seed);
            var result = CombatHandler.CharacterAttacked(scene, attacker, targetController, true, null, false, 0);

            Assert.True(result.IsCrit);
            Assert.True(result.IsBlocked);
            Assert.True(result.IsDamaged);
            Assert.Equal(10000 - expected, targetHero.HPCurrent);
        }

        [Fact]
        public void QuestTasksCompletedInOrderPayTheRewardAndStartTheNextQuest()
        {
            Hero hero = StartNewGame();
            // Beginning act 1 makes Q1_01P the active quest at its first task.
            XQContext.BeginNewAct(QuestsHelper.GetActInfo(1));
            Assert.Equal("Q1_01P", XQContext.ActiveQuest.QuestId);
            var tasks = XQContext.ActiveQuest.Info.Tasks;
            int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;
            long xp = hero.CurrentXP;

            XQConsts.TaskCompletedResult result = null;
            // Before each task is completed, the context must point at that task and its location,
            // and the quest must still be open.
            foreach (var task in tasks)
            {
                Assert.Equal(task.Id, XQContext.ActiveTask.TaskId);
                Assert.Equal(task.TaskLocationId, XQContext.LocationId);
                Assert.False(XQContext.IsQuestCompleted("Q1_01P"));
                // Only the result of the last completion carries the quest reward.
                result = XQContext.ActiveTaskCompleted();
            }

            // A primary quest in a cave rewarding area level 2: 1.4 x 1500 x (2 - 1) gold and 3 arcanes.
            Assert.True(result.IsPrimaryQuestCompleted);
            Assert.Equal("Q1_01P", result.CompletedQuestId);
            // 1.4 × 1500 × (2 − 1) = 2100.
            Assert.Equal(2100, result.RewardGold);
            Assert.Equal(gold + 2100, XQContext.Slot.PlayerGold);
            Assert.Equal(arcanes + 3, XQContext.Slot.PlayerArcanes);
            Assert.True(result.RewardXP > 0);
            // The XP check is loosened when the reward raised the hero's level.
            Assert.True(XQContext.Hero.CurrentXP >= xp + result.RewardXP || result.HasIncreasedHeroLevel);
            Assert.True(XQContext.IsQuestCompleted("Q1_01P"));

            // The next primary quest is Q1_03P, which also moves the location to its first task.
            Assert.Equal("Q1_03P", XQContext.ActiveQuest.QuestId);
            var next = XQContext.ActiveQuest.Info.Tasks[0];
            Assert.Equal(next.Id, XQContext.ActiveTask.TaskId);
            Assert.Equal(next.TaskLocationId, XQContext.LocationId);
        }

        [Fact]
        public void LastQuestOfAnActPaysTheActRewardAndOpensTheNextAct()
        {
            StartNewGame();
            // Jumps straight to the act's last quest, without playing the quests before it.
            XQContext.BeginPrimaryQuest("Q1_08H");
            int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;

            // A single completion finishes Q1_08H, and with it act 1.
            var result = XQContext.ActiveTaskCompleted();

            // The horse ride pays nothing itself; the act reward for its area (level 9): 2 x 1500 x 8 gold, 5 arcanes.
            Assert.True(result.IsActCompleted);
            Assert.Equal(1, result.CompletedActNumber);
            Assert.Equal(0, result.RewardGold);
            // 2 × 1500 × (9 − 1) = 24000.
            Assert.Equal(24000, result.ActRewardGold);
            Assert.Equal((gold + 24000, arcanes + 5), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
            // Act 2 is active, but no quest has been started in it yet.
            Assert.Equal(2, XQContext.ActiveAct.ActNumber);
            Assert.Null(XQContext.ActiveQuest);
            Assert.Contains(XQContext.Slot.CompletedActs, a => a.ActNumber == 1);
        }

        [Fact]
        public void SideQuestPaysItsRewardAndReturnsToThePrimaryQuest()
        {
            StartNewGame();
            XQContext.BeginNewAct(QuestsHelper.GetActInfo(1));
            // Completing one task leaves the primary quest partway through, so a return to that
            // task can be checked.
            XQContext.ActiveTaskCompleted();
            var primary = XQContext.ActiveQuest;
            int primaryTask = XQContext.ActiveTask.TaskId, gold = XQContext.Slot.PlayerGold;

            var side = QuestsHelper.GetQuestInfo("Q1_02S");
            XQContext.BeginSideQuest(side, side.Tasks[0]);   // its start task is completed as it is accepted
            Assert.True(XQContext.IsPlayingSideQuest());
            XQConsts.TaskCompletedResult result = null;
            // Starts at 1 because task 0 was completed on acceptance. If the side quest had only
            // one task, result would stay null and the next assertion would throw.
            for (int task = 1; task < side.Tasks.Count; task++)
                result = XQContext.ActiveTaskCompleted();

            // A side quest rewarding area level 1: 500 gold.
            Assert.True(result.IsSideQuestCompleted);
            Assert.Equal(gold + 500, XQContext.Slot.PlayerGold);
            // The very same quest object is active again, not a copy of it.
            Assert.Same(primary, XQContext.ActiveQuest);
            Assert.Equal(primaryTask, XQContext.ActiveTask.TaskId);
            Assert.False(XQContext.IsPlayingSideQuest());
            Assert.True(XQContext.IsQuestCompleted("Q1_02S"));
        }

        [Fact]
        public void ActsStayLockedWithoutTheirPack()
        {
            // On a fresh context only act 1 is enabled.
            Assert.True(QuestsHelper.GetActInfo(1).IsEnabled);
            Assert.False(QuestsHelper.GetActInfo(2).IsEnabled);
            Assert.False(QuestsHelper.GetActInfo(3).IsEnabled);
            Assert.False(QuestsHelper.GetActInfo(4).IsEnabled);

            // The act 2 pack recorded as bought (what a paid purchase records) opens act 2 only, and stays
            // recorded, unreadable, across a restart.
            XQContext.PurchasedItems.AddDurableProduct("aql_act2pack");
            // Clearing the flag forces Initialize to run again and read the recorded purchases
            // back from the data folder.
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            Assert.True(QuestsHelper.GetActInfo(2).IsEnabled);
            Assert.False(QuestsHelper.GetActInfo(3).IsEnabled);
            string stored = File.ReadAllText(Path.Combine(dataPath, "settings", "xqllmusics"));
            // The product id must not appear in plain text in the stored file.
            Assert.DoesNotContain("aql_act2pack", stored);
        }

        [Fact]
        public void LanguageKeyResolvesToEnglishAndUnknownKeyToItself()
        {
            Assert.Equal("Normal", XUIRes.GetString("herocreationbtndiffnormal"));
            // The spaces around the key are ignored in the lookup.
            Assert.Equal("You do not have enough gold.", XRes.GetString(" ShopNoGold "));
            // An unknown key comes back unchanged.
            Assert.Equal("noSuchKey_42", XRes.GetString("noSuchKey_42"));

            // A language with no file of its own falls back to English.
            XQContext.CurrentCulture = "fr-FR";
            // Setting CurrentCulture has no effect on lookups until CultureChanged reloads the
            // strings.
            XQContext.CultureChanged();
            Assert.Equal("Notice", XRes.GetString("stdDialogTitle"));
            // The culture is static and Dispose does not reset it, so the test puts English back
            // itself; a failure at the assertion above skips this restore.
            XQContext.CurrentCulture = "en";
            XQContext.CultureChanged();
        }

        [Fact]
        public void SellingAndIdentifyingKeepTheirRules()
        {
            StartNewGame();
            XQContext.Slot.PlayerGold = 100;

            // Selling an item the hero does not have changes nothing.
            var notOwned = new GameCardItem(XQConsts.ItemCardTypes.PotionHP01);
            int count = XQContext.Items.Count;
            // A card not in the inventory is neither removed nor paid for.
            XQContext.SellItem(notOwned);
            Assert.Equal(100, XQContext.Slot.PlayerGold);
            Assert.Equal(count, XQContext.Items.Count);

            // Selling an owned one pays its sell price.
            var owned = XQContext.Items.First();
            XQContext.SellItem(owned);
            Assert.Equal(100 + owned.SellCost, XQContext.Slot.PlayerGold);
            Assert.Equal(count - 1, XQContext.Items.Count);

            // Identifying costs gold and arcanes, never below zero.
            var equip = new GameCardEquipment(XQConsts.EquipCardTypes.Sword05, XQConsts.EquipRarities.C_Rare, 0, true);
            XQContext.Equipments.Add(equip);
            // With 10 gold and no arcanes, identification still goes through, and both balances
            // end at 0 rather than going negative.
            XQContext.Slot.PlayerGold = 10;
            XQContext.Slot.PlayerArcanes = 0;
            XQContext.IdentifyEquipment(equip);
            Assert.False(equip.IsUnidentified);
            Assert.Equal(0, XQContext.Slot.PlayerGold);
            Assert.Equal(0, XQContext.Slot.PlayerArcanes);
        }
    }
}
