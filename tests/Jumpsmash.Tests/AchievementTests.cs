/*
 * Drives the daily-achievement feature through the menus and its managers. It covers the popup
 * shown on leaving the start page, the saved set of three achievements with their progress, match
 * results feeding that progress, the coin and gold payouts, and which achievements may be drawn.
 * Driver.Setup with the same DataPath restarts the game on its saved data. That is how the tests
 * check what persists within a day and what changes once the saved date is moved back a day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Achievement.DailyAchievements;
using Host;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class AchievementTests : GameTest
    {
        private static string Text(string name)
        {
            // The object of that name has to exist when this is called, so row texts can only be
            // read while the popup is shown.
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        private static string[] Rows()
        {
            // One string per row, Daily1 to Daily3, joining name, description and coin amount with
            // spaces; the first test's regex expects the description to end in a progress like
            // "(0/10)" and the amount to end in "x".
            return Enumerable.Range(1, 3).Select(i => Text("Daily" + i + "_Name") + " " + Text("Daily" + i + "_Description") + " " + Text("Daily" + i + "_CoinAmount")).ToArray();
        }

        private static void Close()
        {
            Driver.Click("DailyAchievementButton");
            Driver.Wait(1f);
            // The popup's own button has to take it down within a second; otherwise the test fails
            // here.
            Assert.Null(GameObject.Find("DailyAchievementMain"));
        }

        // Today's three achievements and their progress, as saved.
        private static void Today(params string[] idsAndProgress)
        {
            Dictionary<string, string> today = new Dictionary<string, string>();
            // Arguments alternate id and progress, e.g. ("1","0","3","0") gives {1: 0, 3: 0};
            // Dictionary.Add throws on a repeated id.
            for (int i = 0; i < idsAndProgress.Length; i += 2) today.Add(idsAndProgress[i], idsAndProgress[i + 1]);
            PlayerDataManager.Instance.dailyAchievementDict = today;
            // Saving makes the set survive Driver.Setup restarts just like a set the game drew
            // itself.
            PlayerDataManager.Instance.SaveDailyAchievementData();
        }

        // The end of a finished singles match, as GameController.GameOver reports it from the match's GameData.
        private static bool FinishMatch(int smashes, int supershots, PlayerType winner)
        {
            GameData data = DataManager.Instance.GetGameDataController().DataHolder;
            data.player.stat.SmashAttempt = smashes;
            data.player.stat.SupershotCount = supershots;
            DailyAchievementProgressData progressData = new DailyAchievementProgressData();
            progressData.SmashCount = data.player.stat.SmashAttempt;
            progressData.SupershotCount = data.player.stat.SupershotCount;
            // Only a PLAYER or COPLAYER win counts as a won game; an AI winner leaves WinGame
            // false.
            progressData.WinGame = (winner == PlayerType.PLAYER || winner == PlayerType.COPLAYER) ? true : false;
            progressData.WinTournament = false;
            DataManager.Instance.DailyAchievementData = progressData;
            // The tests expect true only from the match that first completes achievements, and
            // false from matches that complete nothing new.
            return DailyAchievementController.Instance.UpdateProgress(progressData);
        }

        // The menu's first transition (leaving the start page) shows the popup once a day (MainMenuManager → Init).
        private void StartToMenuAndInit()
        {
            StartToMenu();
            Driver.Wait(1f);
            Driver.Click("StartPage/BtnStart");
            // Three seconds lets the menu transition finish and the once-a-day popup appear.
            Driver.Wait(3f);
        }

        [Fact]
        public void PopupShowsThreeOfTheDaySameAllDayNewOnesTheNextDay()
        {
            StartToMenuAndInit();
            string[] today = Rows();
            // Three distinct rows means no achievement was drawn twice.
            Assert.Equal(3, today.Distinct().Count());
            Assert.All(today, row => Assert.Matches(@"^\S.* \(0/\d+\) \d+x$", row));
            Assert.Equal("Done", Text("DailyAchievementButtonText"));
            Assert.All(PlayerDataManager.Instance.dailyAchievementDict.Keys, id => Assert.Equal("Free", DailyAchievementManager.Instance.GetAchievementData(id).availability));
            Close();

            // A restart on the same day must not show the popup again, but the achievement button
            // reopens it with the same three rows.
            Driver.Setup(DataPath);
            StartToMenuAndInit();
            Assert.Null(GameObject.Find("DailyAchievementMain"));
            Driver.Click("HomeMenu/BtnAchievement");
            Driver.Wait(1f);
            Assert.Equal(today, Rows());
            Close();

            List<string> ids = PlayerDataManager.Instance.dailyAchievementDict.Keys.ToList();
            Today(ids[0], "1", ids[1], "1", ids[2], "0");
            // Moving the saved date back a day makes the next start draw a fresh set, so the saved
            // progress 1, 1, 0 must not show and every row reads "(0/".
            PlayerDataManager.Instance.dailyAchievementDateTime = DateTimeController.GetCurrentUTCTime().AddDays(-1);
            PlayerDataManager.Instance.SaveDailyAchievementDetailData();
            Driver.Setup(DataPath);
            StartToMenuAndInit();
            Assert.All(Rows(), row => Assert.Contains(" (0/", row));
            Assert.Equal(DateTimeController.GetCurrentUTCTime().Date, PlayerDataManager.Instance.dailyAchievementDateTime.Date);
        }

        [Fact]
        public void FinishedSinglesMatchesMoveTheProgressAndPayEachRewardOnce()
        {
            StartToMenuAndInit();
            Close();
            // The progress values below show that ids 1, 3 and 4 count smashes, supershots and won
            // matches.
            Today("1", "0", "3", "0", "4", "0");
            int coins = PlayerDataManager.Instance.JSCoin;

            // A lost match with 6 smashes and 1 supershot moves progress to 6, 1, 0 but completes
            // nothing and pays nothing.
            Assert.False(FinishMatch(6, 1, PlayerType.AI));
            Assert.Equal(new[] { "6", "1", "0" }, PlayerDataManager.Instance.dailyAchievementDict.Values);
            Assert.Equal(coins, PlayerDataManager.Instance.JSCoin);

            // Adding 5 smashes, 2 supershots and a win completes all three: 6+5=11 smashes are
            // saved as the goal 10, supershots reach 3 and wins 1, and 100+150+100 coins are paid.
            Assert.True(FinishMatch(5, 2, PlayerType.PLAYER));
            Assert.Equal(new[] { "10", "3", "1" }, PlayerDataManager.Instance.dailyAchievementDict.Values);
            Assert.Equal(coins + 100 + 150 + 100, PlayerDataManager.Instance.JSCoin);
            // After a completing match the popup is shown, its first row reading the full smash
            // count.
            Driver.Wait(1f);
            Assert.Equal("Hit 10 smashes (10/10)", Text("Daily1_Description"));
            Assert.NotNull(GameObject.Find("Daily3_Completed"));
            Close();

            // A further winning match completes nothing new, so no coins are paid again and no
            // popup appears.
            Assert.False(FinishMatch(20, 5, PlayerType.PLAYER));
            Assert.Equal(coins + 350, PlayerDataManager.Instance.JSCoin);
            Assert.Null(GameObject.Find("DailyAchievementMain"));
        }

        [Fact]
        public void DailyClaimPaysFiftyGoldOnceThenIsOff()
        {
            StartToMenuAndInit();
            Close();
            // All three at their goals (10 smashes, 3 supershots, 1 win) makes the button offer
            // the daily claim.
            Today("1", "10", "3", "3", "4", "1");
            int gold = PlayerDataManager.Instance.JSGold;
            DailyAchievementController.Instance.ShowDailyAchievement();
            Assert.Equal("Claim 50 Gold", Text("DailyAchievementButtonText"));
            Close();
            Assert.Equal(gold + 50, PlayerDataManager.Instance.JSGold);

            // After a restart the claim stays recorded: the button reads Done, the coin icon is
            // gone and closing pays nothing more.
            Driver.Setup(DataPath);
            StartToMenuAndInit();
            DailyAchievementController.Instance.ShowDailyAchievement();
            Assert.Equal("Done", Text("DailyAchievementButtonText"));
            Assert.Equal("Today's reward has been claimed. Come back tomorrow!", Text("DailyAchievementDescriptionText"));
            Assert.Null(GameObject.Find("DailyAchievementCoin"));
            Close();
            Assert.Equal(gold + 50, PlayerDataManager.Instance.JSGold);
        }

        [Fact]
        public void PremiumAchievementsAreDrawnOnlyWithTheFullGame()
        {
            StartToMenuAndInit();
            // Thirty full random sets, true if any drawn id is Premium, so that a single draw does
            // not decide the result.
            Func<bool> drawsPremium = () => Enumerable.Range(0, 30).Any(i => DailyAchievementManager.Instance.GenerateRandomAchievement().Keys
                .Any(id => DailyAchievementManager.Instance.GetAchievementData(id).availability == "Premium"));
            Assert.False(drawsPremium());
            PlatformStore.MarkPaid("jumpsmash15.fullgame");
            InAppPurchaseManager.Instance.OnUnlockFullGame();
            Driver.Wait(1f);
            Assert.True(drawsPremium());
        }
    }
}
