/*
 * Plays the jobs of the home screen through a Play object, whose player clicks, types, presses
 * keys, fires, waits and returns a text dump of the screen from Show. Results are checked in the
 * live Profile.main, in the profile file read back by Saved, in the active scene, in open widgets
 * and in play.text, the log of what happened. Each test sets the Profile.main fields it depends on
 * before building Play, so the screen starts with them. Purchases are only credited while
 * BillingStore.answerPaid is set, which the coins test turns back off in finally. The rate-me test
 * drives RateMe with its own popup and a helper that plays on a minute at a time.
 */
using System.IO;
using Billing;
using Core;
using Core.Security;
using FenneRa;
using FenneRa.Progress;
using FenneRa.Rating;
using Game.Profiles;
using UI.Home;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the home screen, played with clicks, typing and the back key.
    /// </summary>
    public class HomeJobTests
    {
        /// <summary>
        /// Reads the profile file afresh, so an assert on it shows what was written to disk and not
        /// only what Profile.main holds.
        /// </summary>
        static Profile Saved()
        {
            return new ObjectFileStorage<Profile>(Path.Combine(Application.persistentDataPath, "profile.dat")).GetProfile();
        }

        [Fact]
        public void ProfileIsShownAndTheNicknameSaved()
        {
            Profile.main.coins = new EncryptedInt(70);
            var play = new Play("Home");
            // The dump shows the coin count set before the screen was built.
            Assert.Contains("Coins: 70", play.player.Show());

            play.player.Type("Nickname", "Zed");
            // Typing into the field is enough to save the nickname; no other click is needed.
            Assert.Equal("Zed", Saved().nickname);
        }

        [Fact]
        public void SoundButtonSwitchesTheSoundAndItsSprite()
        {
            Profile.main.soundOn = true;
            Profile.main.userPassTutorial = true;
            var play = new Play("Home");
            play.player.Click("Sound");
            // One click turns sound off, saves it to the file and changes the button's sprite name
            // in the dump.
            Assert.False(Saved().soundOn);
            Assert.Contains("Sound(sound_off)", play.player.Show());

            // userPassTutorial is true, so Play goes straight into the level without the help.
            play = new Play("Home");
            play.player.Click("Play");
            play.player.Fire();
            // With sound off, firing in the level writes no sound line to the log.
            Assert.DoesNotContain("[sound]", play.text);

            play = new Play("Home");
            // Clicking Sound again turns it back on, so the shoot sound is logged below.
            play.player.Click("Sound");
            Assert.True(Profile.main.soundOn);
            play.player.Click("Play");
            play.player.Fire();
            Assert.Contains("[sound] shoot", play.text);
        }

        [Fact]
        public void PlayShowsTheHelpTheFirstTimeThenStartsTheLevel()
        {
            // With the tutorial not passed, Play opens the help first and the level starts only
            // when the help is closed.
            Profile.main.userPassTutorial = false;
            var play = new Play("Home");
            play.player.Click("Play");
            Assert.True(Play.IsOpen("HelpWidget"));
            play.player.Click("Close");
            Assert.Equal("Location", SceneManager.GetActiveScene().name);

            // Nothing sets userPassTutorial here, so closing the help must have marked it passed:
            // the second Play goes straight to the level.
            play = new Play("Home");
            play.player.Click("Play");
            Assert.Equal("Location", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("HelpWidget", play.text);
        }

        [Fact]
        public void SettingsAreSavedWithOkAndDiscardedWithClose()
        {
            Profile.main.fixedControls = true;
            var play = new Play("Home");
            play.player.Click("Settings");
            play.player.Click("Flexible");
            play.player.Click("LeftRight");
            play.player.Click("SettingsOK");
            // SettingsOK saves both picks, flexible rather than fixed controls and the left-right
            // choice.
            Assert.False(Saved().fixedControls);
            Assert.True(Saved().leftRightControls);

            play.player.Click("Settings");
            // Reopened settings show the saved pick as selected.
            Assert.Contains("Flexible: selected", play.player.Show());
            play.player.Click("Fixed");
            play.player.Click("SettingsClose");
            // SettingsClose discards the Fixed pick, so the live profile keeps flexible controls,
            // and the home widget is open again.
            Assert.False(Profile.main.fixedControls);
            Assert.True(Play.IsOpen("HomeWidget"));
        }

        [Fact]
        public void StoreScrollsColoursAndBuysWithCoinsAfterConfirming()
        {
            // Reset clears unlocked ships and choices from other tests before the coins are set.
            Profile.main.Reset();
            Profile.main.coins = new EncryptedInt(200);
            var play = new Play("Home");
            play.player.Click("Store");
            play.player.Click("ShipsLeft");
            // One step left shows a ship priced 150, the one unlocked as index 1 below.
            Assert.Contains("TotalPrice: 150", play.player.Show());

            play.player.Click("Color");
            Assert.Equal(2, Profile.main.selectedColorIndex);
            // The colour click moves the selected index to 2 and the image named Ship2Icon takes
            // that entry of the config's colour list.
            Assert.Equal(Game.Config.main.shipsColors[2], Play.Find<UnityEngine.UI.Image>("Ship2Icon").color);

            play.player.Click("Buy");
            // Cancelling the confirmation buys nothing.
            play.player.Click("ConfirmCancel");
            Assert.False(Profile.main.IsShipUnlocked(1));
            play.player.Click("Buy");
            play.player.Click("ConfirmOK");
            Assert.True(Saved().IsShipUnlocked(1));
            // The purchase leaves 200 - 150 = 50 coins, saved to the file.
            Assert.Equal(50, Saved().coins.value);
        }

        [Fact]
        public void CoinsShopCreditsOnlyPaidPurchasesAndRestoresRemovedAds()
        {
            Profile.main.coins = new EncryptedInt(0);
            var play = new Play("Home");
            play.player.Click("CoinsPanel");
            play.player.Click("Coins500");
            Assert.Equal(0, Profile.main.coins.value);
            // Without a paid answer from the billing store nothing is credited and the log reports
            // the purchase as not completed.
            Assert.Contains("not completed", play.text);
            // The flag is static, so finally turns it off again even when an assert fails, and
            // later tests stay on unpaid purchases.
            try
            {
                BillingStore.answerPaid = true;
                play.player.Click("Coins500");
                // The paid purchase credits 500 coins and saves them at once.
                Assert.Equal(500, Saved().coins.value);
                Assert.Contains("ShopCoins: 500", play.player.Show());

                play.player.Click("RemoveAds");
                // Removing ads stops the ad service and hides the RemoveAds button.
                Assert.False(FenneRaInstance.main.adMob.running);
                Assert.DoesNotContain("RemoveAds", play.player.Show());

                Play.Find<CoinsWidget>("CoinsWidget").RestorePurchases();
                // Restoring purchases keeps the ads off.
                Assert.False(FenneRaInstance.main.adMob.running);
            }
            finally
            {
                BillingStore.answerPaid = false;
            }
        }

        [Fact]
        public void RewardVideoGivesTheBonusAndStartsTheLevel()
        {
            Profile.main.userPassTutorial = true;
            var play = new Play("Home");
            play.player.Click("Video");
            Assert.Equal("Location", SceneManager.GetActiveScene().name);
            play.player.Wait(0.5f);
            // Half a second into the level, the user ship's points equal the configured reward for
            // the video.
            Assert.Equal(Game.Config.main.rewardVideoAdAward, Game.Environment.main.userShip.totalPoints.value);
        }

        [Fact]
        public void LeaderboardSignsInAndShowsTheReportedScores()
        {
            var play = new Play("Home");
            // The first click signs in; the scores reported after it show on the boards at the
            // second click.
            play.player.Click("Leaderboard");
            ProgressManager progress = FenneRaInstance.main.progress;
            progress.ReportHighscore(4321);
            progress.ReportKills(7);
            progress.ReportTime(95);
            play.player.Click("Leaderboard");
            Assert.Contains("board_highscore: 4321", play.text);
            Assert.Contains("board_kills: 7", play.text);
            Assert.Contains("board_time: 95", play.text);
        }

        [Fact]
        public void BackKeyAsksBeforeLeavingTheGame()
        {
            var play = new Play("Home");
            play.player.Key(KeyCode.Escape);
            // Escape on the home screen opens the exit popup instead of quitting.
            Assert.True(Play.IsOpen("ExitPopup"));
            play.player.Click("No");
            Assert.False(Play.IsOpen("ExitPopup"));
            // No closes the popup and no quit is requested.
            Assert.False(Host.quitRequested);

            play.player.Key(KeyCode.Escape);
            play.player.Click("Yes");
            Assert.True(Host.quitRequested);
        }

        [Fact]
        public void SkinsBuyPaysForTheSetAndRandomColourOpensItsPopup()
        {
            Profile.main.coins = new EncryptedInt(500);
            var play = new Play("Home");
            play.player.Click("Store");
            play.player.Click("Skins");
            play.player.Click("SkinsOK");
            // Buying the set with OK takes 300 of the 500 coins, leaving 200 in the file.
            Assert.Equal(200, Saved().coins.value);
            // The bought set selects weapon index 3.
            Assert.Equal(3, PlayerInfo.Instance.GetSkinsStates().skinItemsSelected.weaponIndex);

            play.player.Click("RandomColor");
            Assert.True(Play.IsOpen("RandomColorWidget"));
            play.player.Click("RandomColorClose");
            Assert.False(Play.IsOpen("RandomColorWidget"));
        }

        /// <summary>
        /// The game's own rate-me popup, as a caller of the SDK hands it in.
        /// </summary>
        class RatePopup : CustomRateMePopup
        {
            /// <summary>
            /// The result the popup reports, set by Choose before the popup closes.
            /// </summary>
            public RateMeResult choice;
            public string title;

            /// <summary>
            /// Keeps only the title, so Choose can check that RateMe handed in its own.
            /// </summary>
            protected override void SetupPopup(string title, string message, string rate, string later, string never)
            {
                this.title = title;
            }

            protected override RateMeResult popupResult => choice;
        }

        /// <summary>
        /// Plays on a minute at a time until the prompt shows; the minutes it took.
        /// </summary>
        static int MinutesUntilPrompt(Play play, RateMe rateMe, RatePopup popup, int most)
        {
            // Returns 0 when the prompt shows at once; if it never shows, the loop stops with
            // minutes at most + 1.
            int minutes = 0;
            // AskForReview is tried before any waiting, so a prompt already due costs no minute;
            // each refusal plays 60 more seconds.
            while (minutes <= most && !rateMe.AskForReview(popup))
            {
                play.player.Wait(60);
                minutes++;
            }
            return minutes;
        }

        /// <summary>
        /// The player picks the choice; the prompt does not show again at once.
        /// </summary>
        static void Choose(RateMe rateMe, RatePopup popup, RateMeResult choice)
        {
            Assert.Equal(rateMe.title, popup.title);
            popup.choice = choice;
            // The choice is set first so it is in place when the popup closes.
            Singleton<Core.UI.WidgetManager>.main.CloseTopWidget();
            // Right after a choice the prompt is refused, so each cooldown starts here.
            Assert.False(rateMe.AskForReview(popup));
        }

        [Fact]
        public void RateMePromptsAfterItsTimeAndFollowsTheChoice()
        {
            var play = new Play("Home");
            RateMe rateMe = FenneRaInstance.main.rateMe;
            var popup = new GameObject("RatePopup").AddComponent<RatePopup>();
            // Inactive until RateMe opens it as the prompt.
            popup.gameObject.SetActive(false);

            // Without a popup of its own nothing shows, and the prompt stays free.
            Assert.False(rateMe.AskForReviewNow());
            // The limit is the first-prompt delay, so the prompt should show within that many
            // minutes, plus one for rounding.
            int played = MinutesUntilPrompt(play, rateMe, popup, (int)rateMe.firtsPromptAfterMinutes);
            Assert.InRange(played, 0, rateMe.firtsPromptAfterMinutes + 1);
            // Each cooldown counts from the choice, in the same session.
            Choose(rateMe, popup, RateMeResult.RemindMeLater);
            played = MinutesUntilPrompt(play, rateMe, popup, 200);
            // After RemindMeLater the next prompt comes after the remind delay, counted from the
            // choice, within one minute.
            Assert.InRange(played, rateMe.remindLaterAfterMinutes, rateMe.remindLaterAfterMinutes + 1);
            Choose(rateMe, popup, RateMeResult.Rate);
            // Rate opens the store page, which the host records in openedUrls.
            Assert.Contains("market://details?id=example.arena.ships", Host.openedUrls);
            played = MinutesUntilPrompt(play, rateMe, popup, 200);
            Assert.InRange(played, rateMe.repeatAfterMinutes, rateMe.repeatAfterMinutes + 1);
            Choose(rateMe, popup, RateMeResult.NeverAskAgain);
            // After NeverAskAgain the loop runs out: 201 is 200 + 1, so no prompt came in 200
            // minutes.
            Assert.Equal(201, MinutesUntilPrompt(play, rateMe, popup, 200));
        }
    }
}
