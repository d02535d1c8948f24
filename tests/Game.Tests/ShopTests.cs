/*
 * Drives the shop through a full GameRun on the shop script and reads the dumped UI tree and the
 * server log. It checks the listed packs, the tab switch, the failed-purchase message, and a paid
 * purchase that sends PAYMENT_IAP. The last test calls IapManager directly against UnityPurchasing
 * in this process. A buy succeeds only when PayNextPurchase has queued a receipt beforehand, and
 * each receipt pays one purchase.
 */
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    // The shop (GemView): the scripted packs, and purchases through IapManager and the store stand-in.
    public class ShopTests
    {
        /// <summary>
        /// Each call returns a new run with the sample prefs and the shop script, so tests share no
        /// run state.
        /// </summary>
        static GameRun Shop() => new GameRun { Prefs = GameRun.SamplePrefs, Script = "stubs/Server/scripts/shop.json" };

        // The run's own store (the game runs in its own load context) pays its next purchase with receipt.
        static string RunPaying(GameRun run, string receipt, params string[] input)
        {
            // The run loads its own copy of the Stubs assembly. The receipt must therefore be
            // queued on that copy's UnityPurchasing, found by reflection as it loads. Calling the
            // static method directly would reach this test's copy instead.
            AssemblyLoadEventHandler pay = (sender, e) =>
            {
                // The default-context check skips the Stubs copy that this test assembly itself
                // uses.
                if (e.LoadedAssembly.GetName().Name == "Stubs" && AssemblyLoadContext.GetLoadContext(e.LoadedAssembly) != AssemblyLoadContext.Default)
                {
                    e.LoadedAssembly.GetType(typeof(UnityPurchasing).FullName).GetMethod(nameof(UnityPurchasing.PayNextPurchase)).Invoke(null, new object[] { receipt });
                }
            };
            AppDomain.CurrentDomain.AssemblyLoad += pay;
            try
            {
                return run.Run(input);
            }
            finally
            {
                // Removed in finally so later runs in the same process, including after a failed
                // run, are not paid by this handler.
                AppDomain.CurrentDomain.AssemblyLoad -= pay;
            }
        }

        [Fact]
        public void ShopListsThePacksAndAnUnpaidBuyShowsThePurchaseFailedMessage()
        {
            var output = Shop().Run("wait 4", "click Central/ShopButton", "wait 2", "dump", "click GemView/bg/content/left/gold/TabButton", "wait 0.5", "dump",
                "click btnBuy", "wait 1", "dump", "click MessageBox/CloseButton", "click GemView/bg/btnClose", "wait 1", "dump");

            // Splitting on the echoed dump command leaves the text before the first dump at index
            // 0. So dumps[1] is the opened shop, [2] the gold tab, [3] after the buy and [4] after
            // closing.
            var dumps = output.Split("> dump");
            Assert.Contains("gem\n              goSelected", dumps[1]);
            Assert.Contains("txtName \"Gem\"\n                txtQuantity \"100\"\n                icon [image gem]\n                btnBuy [button]", dumps[1]);
            Assert.Contains("txtQuantity \"500\"", dumps[1]);
            Assert.DoesNotContain("MessageBox", dumps[1]);
            Assert.DoesNotMatch(@"\n\s*Loading\n", dumps[1]);
            Assert.Contains("gold\n              goSelected", dumps[2]);
            Assert.Contains("txtName \"Gold\"\n                txtQuantity \"50.000\"", dumps[2]);
            Assert.DoesNotContain("\"Gem\"", dumps[2]);
            Assert.Contains("MessageBox\n    Text \"The purchase was not completed.\"", dumps[3]);
            Assert.DoesNotContain("GemView", dumps[4]);
            // An unpaid buy must never reach the server's payment call.
            Assert.DoesNotContain("web PAYMENT_IAP", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void APaidBuySendsTheReceiptAndTheServerPushUpdatesTheGems()
        {
            // With test-receipt queued, the buy goes through, PAYMENT_IAP carries it, and the
            // scripted server push then sets the gem count shown.
            var output = RunPaying(Shop(), "test-receipt", "wait 4", "click Central/ShopButton", "wait 2", "click btnBuy", "wait 1", "dump");

            Assert.Contains("[server] web PAYMENT_IAP {\"gameOS\":\"android\",\"gameVersion\":\"999\",\"language\":\"EN\",\"emulator\":0,\"serverId\":1,\"uid\":1001,\"productid\":\"standin.gem100\",\"receipt\":\"test-receipt\"}", output);
            Assert.Contains("GemText \"450\"", GameRun.LastDump(output));
            Assert.DoesNotContain("MessageBox", GameRun.LastDump(output));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void IapManagerBuysOnlyKnownProductsAndPassesOnTheStoreAnswer()
        {
            // Output is pointed at TextWriter.Null so nothing from these direct calls is written
            // out.
            EngineLoop.Output = TextWriter.Null;
            var answers = new List<(bool, string)>();
            IapManager.Api.InitializePurchasing((ok, message) => answers.Add((ok, message)), new List<string> { "pack" }, null);
            UnityPurchasing.PayNextPurchase("receipt-1");
            IapManager.Api.BuyProductID("pack", (ok, token) => answers.Add((ok, token)));
            IapManager.Api.BuyProductID("pack", (ok, token) => answers.Add((ok, token)));
            IapManager.Api.BuyProductID("other", (ok, token) => answers.Add((ok, token)));

            // Expected order: initialization reports (true, ""), and the first buy uses receipt-1.
            // The second buy finds no receipt left and gets PaymentDeclined. "other", never
            // initialized, gets ProductUnavailable.
            Assert.Equal(new List<(bool, string)> { (true, ""), (true, "receipt-1"), (false, "PaymentDeclined"), (false, "ProductUnavailable") }, answers);
        }
    }
}
