/*
 * Drives the game's purchase paths through GameSession scripts of typed commands (wait, show,
 * call, type, click, frames). Each test checks both the text the scene shows and the state saved
 * in XQContext and GamePurchasedItems. Billing is refused unless the static
 * UnityPurchasing.TestApprovePurchases flag is set, so a test that needs a paid purchase sets it
 * and clears it in a finally block. Coupon tests point XQ_SERVER_ADDRESS at a local CouponServer
 * and reset the variable afterward. Parser tests call RedeemCouponParser directly with raw server
 * answers.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Online.Parser;
using Zenvodor.XQuestARPG1.Panels;
using CouponServerStandIn = XQuestARPG1.CouponServer.CouponServer;

namespace XQuestARPG1.Tests
{
    /// <summary>Act packs, gold/arcanes packs and coupons, ads, the Facebook reward and analytics, from the player.</summary>
    public class PurchaseTests
    {
        /// <summary>A fresh data folder with a new act 1 slot (on primaryQuestId when given), then the player started at scene.</summary>
        static GameSession StartWithSlot(string scene, string primaryQuestId = null, int taskIndex = 0)
        {
            // NewContext returns the folder it prepares, and that folder is handed to the session
            // at the end so the scene starts from the slot built here.
            string dataPath = GameSession.NewContext();
            XQContext.CreateNewGameSlot(false);
            if (primaryQuestId != null)
            {
                XQContext.BeginPrimaryQuest(primaryQuestId);
                // taskIndex selects from the quest's task list, so it must stay within that list.
                var task = XQContext.ActiveQuest.Info.Tasks[taskIndex];
                XQContext.Slot.ActiveTask = new QuestTaskStatus() { TaskId = task.Id, Info = task };
                // The location follows the task, so the saved slot puts the hero where that task
                // is played.
                XQContext.Slot.LocationId = task.TaskLocationId;
            }
            // The slot is saved before the GameSession is built on the same folder.
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            return new GameSession(scene, dataPath);
        }

        [Fact]
        public void UnpaidPurchaseOfAnActPackLeavesTheActLocked()
        {
            // SentEvents is shared across tests, so it is cleared first; the MarketplaceOpened
            // check below then sees only this scene's events.
            Analytics.SentEvents.Clear();
            using var game = new GameSession("MarketplaceScene");

            string listed = game.Run("wait 1", "show");
            Assert.Contains("detailsPanel1/txtTitle \"" + XIAPRes.GetString("aql_act2pack_name") + "\"", listed);
            Assert.Contains("detailsPanel2/txtTitle \"" + XIAPRes.GetString("aql_acts23_bundle_name") + "\"", listed);
            Assert.Contains(Analytics.SentEvents, e => e.Key == "MarketplaceOpened");

            // TestApprovePurchases is still false here, so billing refuses the purchase and the
            // panel reports it as not complete.
            string after = game.Run("call detailsPanel1 OnPurchaseButtonClick", "wait 1", "show");
            Assert.Contains(XRes.GetString("marketplaceiapnotcomplete"), after);
            Assert.False(XQContext.IsProductPurchased("aql_act2pack"));
            Assert.False(QuestsHelper.GetActInfo(2).IsEnabled);
            // After a refused purchase, nothing may be stored as an owned durable product.
            Assert.Empty(GamePurchasedItems.Load().IAPDurableProducts);
        }

        [Fact]
        public void APaidActPackUnlocksItsActAndTheListOffersTheNextPack()
        {
            using var game = new GameSession("MarketplaceScene");
            game.Run("wait 1");
            // The flag is static, and the finally block clears it so that later tests see refusal
            // again, even when an assertion throws.
            UnityPurchasing.TestApprovePurchases = true;
            try
            {
                string after = game.Run("call detailsPanel1 OnPurchaseButtonClick", "wait 1", "show");
                Assert.Contains(XRes.GetString("marketplaceIAPComplete"), after);
            }
            finally
            {
                UnityPurchasing.TestApprovePurchases = false;
            }
            Assert.True(QuestsHelper.GetActInfo(2).IsEnabled);
            Assert.False(QuestsHelper.GetActInfo(3).IsEnabled);
            Assert.Contains("aql_act2pack", GamePurchasedItems.Load().IAPDurableProducts);
            // Act 3 needs act 2: now it is offered, act 2 no more.
            Assert.True(IAPHelper.IsDurableProductPurchasable("aql_act3pack"));
            Assert.False(IAPHelper.IsDurableProductPurchasable("aql_act2pack"));
            // Owning a durable pack is expected to switch ads off.
            Assert.False(XQContext.IsAdsEnabled);
        }
    
        [Fact]
        public void AnUnpaidGoldPackAndARefusedCouponChangeNothing()
        {
            using var server = new CouponServerStandIn();
            // The game reads the coupon server's address from this variable. It is cleared in the
            // finally block so that later sessions do not use the disposed server.
            Environment.SetEnvironmentVariable("XQ_SERVER_ADDRESS", server.Address);
            try
            {
                using var game = StartWithSlot("ShopScene", "Q1_03P");
                int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;
                string listed = game.Run("wait 1", "call PlayerGoldArcanesPanel ButtonIAPGoldClicked", "wait 1", "show");
                // The dialog's object name is read at runtime because call commands address
                // objects by their name.
                string dialog = UnityEngine.Object.FindObjectOfType<IAPDialog>().name;

                Assert.Contains("txtGoldAmount \"+20,000\"", listed);
                Assert.Contains("txtArcanesAmount \"+100\"", listed);

                // Tapping the listed gold pack while billing is refused must leave the gold
                // unchanged.
                game.Run("call ItemGridPrefab(Clone) OnPurchaseButtonClick", "wait 1");
                Assert.Equal(gold, XQContext.Slot.PlayerGold);

                // An empty code is not sent.
                game.Run("call " + dialog + " ButtonRedeemClicked", "type txtRedeemCode  ", "call " + dialog + " ButtonRedeemConfirmClicked", "wait 1");
                Assert.Equal(0, server.Requests);

                game.Run("type txtRedeemCode SUMMER2024", "call " + dialog + " ButtonRedeemConfirmClicked");
                // The coupon answer arrives asynchronously. Frames are stepped one at a time until
                // the not-found text shows or 10 seconds pass, so the asserts below fail instead
                // of hanging.
                var clock = Stopwatch.StartNew();
                string shown;
                do
                {
                    shown = game.Run("frames 1", "show");
                }
                while (!shown.Contains(XRes.GetString("couponNotFound")) && clock.ElapsedMilliseconds < 10000);

                Assert.Contains("txtRedeemResult \"" + XRes.GetString("couponNotFound") + "\"", shown);
                // Exactly one request reached the server, which shows that the blank code typed
                // earlier sent none.
                Assert.Equal(1, server.Requests);
                Assert.Equal(gold, XQContext.Slot.PlayerGold);
                Assert.Equal(arcanes, XQContext.Slot.PlayerArcanes);
                Assert.Empty(GamePurchasedItems.Load().IAPDurableProducts);
                // Back to the products: the redeem part hides with its answer.
                Assert.DoesNotContain("txtRedeemResult", game.Run("call " + dialog + " ButtonRedeemCancelClicked", "show"));
            }
            finally
            {
                // The variable is removed even when an assertion fails.
                Environment.SetEnvironmentVariable("XQ_SERVER_ADDRESS", null);
            }
        }

        [Theory]
        [InlineData("", "error")]
        [InlineData("998", "error")]
        [InlineData("999", "error")]
        [InlineData("XXX#Coupons are closed", "error")]
        [InlineData("XXX", "error")]
        [InlineData("10", "notfound")]
        [InlineData("11", "expired")]
        [InlineData("12", "used")]
        [InlineData("13", "oldapp")]
        [InlineData("7#SUMMER#aql_gold_arcanes_std2#1#Gold pack", "ok")]
        [InlineData("7#SUMMER#aql_gold_arcanes_std2", "error")]
        public void TheCouponParserReadsEachServerAnswer(string answer, string expected)
        {
            var result = RedeemCouponParser.ParseResult(answer);

            // Each result is mapped to one label by testing its flags in a fixed order, so a
            // result with several flags set counts as the first one; "none" means no flag was set.
            // In the data, a blank answer, 998, 999 and text codes are errors, while 10 to 13 give
            // the four refusals. An answer with five '#' fields is a success, and one with three
            // fields is an error.
            string got = result.IsOk ? "ok" : result.IsNotFound ? "notfound" : result.IsExpired ? "expired"
                : result.IsAlreadyUsed ? "used" : result.IsMinAppVersionOld ? "oldapp" : result.HasError ? "error" : "none";
            Assert.Equal(expected, got);
            if (result.IsOk)
            {
                // A success yields coupon id, code, perk code, quantity and description in field
                // order, with the quantity read as an integer.
                Assert.Equal(("7", "SUMMER", "aql_gold_arcanes_std2", 1, "Gold pack"),
                    (result.CouponId, result.CouponCode, result.PerkCode, result.PerkQuantity, result.PerkDescription));
            }
            // For an error answer, the text after the first '#' becomes its message.
            if (answer.StartsWith("XXX#"))
            {
                Assert.Equal("Coupons are closed", result.ErrorMessage);
            }
            // Numeric error answers are kept as the ErrorCode string.
            if (answer == "998" || answer == "999")
            {
                Assert.Equal(answer, result.ErrorCode);
            }
        }

        [Fact]
        public void AnAnswerLongerThanTheParserTakesIsAnError()
        {
            // Even with all five fields present, a 500-character description makes the whole
            // answer count as an error and not as a success.
            var result = RedeemCouponParser.ParseResult("7#SUMMER#aql_act2pack#1#" + new string('x', 500));

            Assert.True(result.HasError);
            Assert.False(result.IsOk);
        }

        [Fact]
        public void ARewardedVideoIsNotAvailableAndGrantsNothing()
        {
            // ActCompleteScene reads this result from XQContext, so it is set before the session
            // starts the scene.
            XQContext.ActCompletedResult = new XQConsts.TaskCompletedResult() { IsActCompleted = true, CompletedActNumber = 1, ActRewardGold = 5000 };
            using var game = StartWithSlot("ActCompleteScene");
            int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;

            // No rewarded video is available, so the scene shows gameNoVideo and the button stays
            // active.
            string shown = game.Run("call scene ButtonRewardVideoClicked", "wait 1", "show");

            Assert.Contains("txtRewardVideo \"" + XRes.GetString("gameNoVideo") + "\"", shown);
            Assert.Contains("btnRewardVideo [button]", shown);
            Assert.Equal(gold, XQContext.Slot.PlayerGold);
            Assert.Equal(arcanes, XQContext.Slot.PlayerArcanes);
        }

        [Fact]
        public void TheFacebookRewardPaysOnce()
        {
            using (var game = StartWithSlot("A1BASE", "Q1_03P", 1))
            {
                game.Run("wait 1");
                int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;
                // The panel's button, as the scene wires it.
                UnityEngine.Object.FindObjectOfType<FacebookRewardPanel>().ButtonFBRewardClicked();
                // The confirmation that the panel opens is answered with btnYes, and the output is
                // searched for the page the reward opens.
                string printed = game.Run("wait 1", "click btnYes", "wait 1");

                Assert.Contains("https://fanpage.example/game", printed);
                // The reward is paid once: 1500 gold and 2 arcanes, after which the panel is gone.
                Assert.Equal(gold + 1500, XQContext.Slot.PlayerGold);
                Assert.Equal(arcanes + 2, XQContext.Slot.PlayerArcanes);
                Assert.Null(UnityEngine.Object.FindObjectOfType<FacebookRewardPanel>());
            }

            // Back in the town later: the reward is not offered again.
            using (var again = new GameSession("A1BASE", Environment.GetEnvironmentVariable("XQ_DATA_PATH")))
            {
                // The second session reloads the data folder that the first session used, read
                // back from XQ_DATA_PATH.
                again.Run("wait 1");
                // The saved HasLikedFacebook flag survives the reload, and the panel stays absent.
                Assert.True(XQContext.PurchasedItems.HasLikedFacebook);
                Assert.Null(UnityEngine.Object.FindObjectOfType<FacebookRewardPanel>());
            }
        }
    }
}
