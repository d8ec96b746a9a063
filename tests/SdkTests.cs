/*
 * Checks the SDK components on their own. AdMob's reward video must be loaded before it shows, and
 * after showing it fires its events in order. SGProfile must keep removed ads across launches,
 * which Relaunch simulates. Purchaser must call back only for paid purchases, with
 * BillingStore.answerPaid switching payment on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Billing;
using FenneRa.Ads;
using FenneRa.Iap;
using FenneRa.Profiles;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SDK's own rules: reward video readiness, the saved profile, paid and unpaid purchases.
    /// </summary>
    public class SdkTests
    {
        static readonly string profilePath = Path.Combine(Application.persistentDataPath, "sgprofile.dat");

        /// <summary>
        /// Loads SGProfile.main from its file again, as a new launch of the game would (a static
        /// constructor runs only once per process).
        /// </summary>
        static void Relaunch()
        {
            SGProfile loaded = new Core.ObjectFileStorage<SGProfile>(profilePath).GetProfile();
            // The static main property is replaced by reflection, with a null target, so later
            // reads of SGProfile.main see the reloaded file.
            typeof(SGProfile).GetProperty("main").SetValue(null, loaded);
        }

        [Fact]
        public void RewardVideo_ShowsOnlyWhenLoaded_RewardsThenClosesThenLoadsTheNext()
        {
            Host.Reset();
            AdMob adMob = new GameObject("sdk").AddComponent<AdMob>();
            Assert.False(adMob.ShowRewardVideo());

            // Listeners that subscribe in a Start run after AdMob's still hear the first load.
            Host.Frame();
            var heard = new List<string>();
            adMob.OnVideoLoaded += () => heard.Add("loaded");
            adMob.OnVideoRewarded += () => heard.Add("rewarded");
            adMob.OnVideoClosed += () => heard.Add("closed");
            // The first load arrives on this frame, after the listeners subscribed. Showing the
            // video then rewards, closes and at once loads the next video, so the ad is ready
            // again.
            Host.Frame();
            Assert.True(adMob.ShowRewardVideo());
            Assert.Equal(new[] { "loaded", "rewarded", "closed", "loaded" }, heard);
            Assert.True(adMob.rewardVideoAdReady);
        }

        [Fact]
        public void Profile_FirstLaunchOnlyWhenCreated_RemovedAdsKeptAcrossLaunches()
        {
            Host.Reset();
            File.Delete(profilePath);
            // With the file deleted, the profile is created new and so reports a first launch, and
            // ads run.
            Relaunch();
            Assert.True(SGProfile.main.firstLaunch);
            AdMob adMob = new GameObject("sdk").AddComponent<AdMob>();
            Assert.True(adMob.running);

            // Removing the ads is saved. After the relaunch the file exists, so it is no longer a
            // first launch, and the ad component has stopped.
            adMob.DisableAdsInGame();
            Relaunch();
            Assert.False(SGProfile.main.firstLaunch);
            Assert.False(adMob.running);
        }

        [Fact]
        public void Purchase_CallsBackOnlyWhenPaid_RestoreGivesBackKeptProducts()
        {
            Host.Reset();
            Purchaser purchaser = new GameObject("sdk").AddComponent<Purchaser>();
            purchaser.products = new[] {
                new SGProduct { id = "test.remove_ads", amount = 0, nonConsumable = true },
                new SGProduct { id = "test.coins", amount = 500 },
            };
            var bought = new List<string>();
            purchaser.SetProductBoughtCallback((index, amount) => bought.Add(index + ":" + amount));
            var log = new StringWriter();
            // Output is redirected to capture the failure message. The finally block restores the
            // static answerPaid and the output, so later tests start unpaid and print to the
            // console.
            Host.output = log;
            try
            {
                purchaser.BuyProduct(1);
                purchaser.BuyProduct(0);
                purchaser.RestorePurchases();
                // Without payment, neither purchase nor the restore calls back, and the failure is
                // logged.
                Assert.Empty(bought);
                Assert.Contains("The purchase of test.coins was not completed.", log.ToString());

                BillingStore.answerPaid = true;
                purchaser.BuyProduct(1);
                purchaser.BuyProduct(0);
                // Each callback passes the product index and amount, in the order bought.
                Assert.Equal(new[] { "1:500", "0:0" }, bought);

                bought.Clear();
                purchaser.RestorePurchases();
                // Restore gives back only the non-consumable product 0, not the coins.
                Assert.Equal(new[] { "0:0" }, bought);
            }
            finally
            {
                BillingStore.answerPaid = false;
                Host.output = Console.Out;
            }
        }
    }
}
