/*
 * Plays through the tournament screens of scene 9: the event calendar, paying the entry fee, the
 * bracket and ranking screens, the walk from one match to the next, the rewards for winning and
 * the end after a loss. No match is actually played; FinishMatch writes the result into
 * TournamentDataManager and reloads scene 9 through the loading screen, where the tournament
 * screen reads it back. Enter and Play are the clicks a player makes, and most tests chain them in
 * the order ToTournament, Enter, then Play or FinishMatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class TournamentTests : GameTest
    {
        /// <summary>
        /// Path prefix of the tournament list panel, joined with a child name such as Event1 or
        /// Day2.
        /// </summary>
        private const string List = "TournamentCanvas/TournamentList/";

        private static TournamentDataManager Data
        {
            get { return TournamentDataManager.GetInstance(); }
        }

        private static string TextAt(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        // The menu shows the top banner and loads scene 9, as its Tournament button does.
        private void ToTournament(bool fromStart = true)
        {
            // Pass false when the test has already reached the menu, for example after writing
            // tournament data it wants the screen to read.
            if (fromStart) StartToMenu();
            CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0f);
            Driver.Wait(1f);
            SceneManager.GetInstance().LoadLevel(9, false);
            RunUntilLoaded("Tournament");
            Driver.Wait(2f);
        }

        // Yes to the entry fee, then OK to the message that follows.
        private void Enter(int eventNumber, string message = "Good luck!")
        {
            // Clicking an event asks to pay its cost, and the first button of the confirmation
            // says yes; the alert that follows must hold the given text, "Good luck!" when entry
            // succeeds.
            Driver.Click(List + "Event" + eventNumber);
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Driver.Wait(1f);
            Assert.Equal(message, TextAt("AlertMessage(Clone)/AlertPopUpBox/Text"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            Driver.Wait(2f);
        }

        // Play -> JS shop -> Start: the energy is paid and the next scene is asked for.
        private void Play()
        {
            Driver.Click("TournamentCanvas/Information/BtnPlay");
            Driver.Wait(1f);
            Driver.Click("TournamentCanvas/BtnNext");
            // Waits at most 120 frames for the scene to change away from Tournament and returns
            // either way, so the caller checks where it ended up.
            for (int i = 0; i < 120 && Application.loadedLevelName == "Tournament"; i++) Driver.Frames(1);
        }

        // What GameController.BackToTournament leaves after the match, then the way back to scene 9.
        private void FinishMatch(bool won)
        {
            // The result is saved before scene 9 is asked for again, because the screen that
            // handles it comes up only after the reload.
            Data.SetMatchState(won);
            Data.SaveTournamentData();
            SceneManager.GetInstance().LoadLevel(9);
            // LoadLevel may already have switched to the loading scene, and in that case the wait
            // for it is skipped.
            if (Application.loadedLevelName != "LoadingScene") RunUntilLoaded("LoadingScene");
            RunUntilLoaded("Tournament");
            Driver.Wait(2f);
        }

        [Fact]
        public void CalendarShowsTodayAndThreeDaysWithThreeEventsAndBlocksAWorldCupWonToday()
        {
            StartToMenu();
            // Marks the World Cup as won today, in the dd/MM/yyyy form the data keeps, before the
            // screen is built.
            Data.SetWorldCupFinished(DateTime.Now.Date.ToString("dd/MM/yyyy"));
            Data.SaveWorldCupFinished();
            ToTournament(false);

            Assert.Equal("Select Tournament", TextAt("TournamentCanvas/Title"));
            Assert.Equal("Calendar\n" + DateTime.Now.ToString("dd/MM/yy"), TextAt(List + "Date"));
            Assert.EndsWith("\nToday", TextAt(List + "Day1/Date"));
            for (int day = 0; day < 4; day++)
            {
                int date = DateTime.Now.Date.AddDays(day).Day;
                // World Cup days are the 7th, 14th, 21st and 28th: on the 14th, Day1 shows the
                // marker; on the 29th, none of the four days does.
                Assert.Equal(date % 7 == 0 && date < 29, GameObject.Find(List + "Day" + (day + 1) + "/WorldCup") != null);
            }
            Assert.Equal("Reward\nJ$10000", TextAt(List + "Event1/Reward"));
            Assert.EndsWith("\nOpen", TextAt(List + "Event1/Country"));
            Assert.Equal("Cost J$5000", TextAt(List + "Event1/Cost"));
            Assert.EndsWith("\nGrand Prix", TextAt(List + "Event2/Country"));
            // With today's World Cup won, the complete marker shows and Event3 is covered by a
            // blocker.
            Assert.NotNull(GameObject.Find(List + "WorldCupComplete"));
            Assert.NotNull(GameObject.Find(List + "Event3/Blocker"));
            Assert.Null(GameObject.Find(List + "Notice"));

            // Another day lifts the blocker but only announces that date's events, so clicking one
            // opens no fee confirmation.
            Driver.Click(List + "Day2");
            Assert.Null(GameObject.Find(List + "Event3/Blocker"));
            Assert.Equal("Available on " + DateTime.Now.Date.AddDays(1).ToString("dd/MM/yyyy"), TextAt(List + "Notice/NoticeTxt"));
            Driver.Click(List + "Event1");
            Assert.Null(GameObject.Find("ConfirmationMessage(Clone)"));
        }

        [Fact]
        public void EnteringPaysTheCostBuildsTheBracketAndKeepsItAfterARestart()
        {
            // 4000 is below Event1's 5000 cost, so entry is refused and no tournament starts.
            PlayerDataManager.Instance.JSCoin = 4000;
            ToTournament();
            Enter(1, "You do not have enough JS Coins.");
            Assert.False(Data.GetIsPlaying());

            PlayerDataManager.Instance.JSCoin = 15000;
            // SetJSCoin is called after the balance is written directly; the fee then takes 5000,
            // leaving 10000.
            CurrencySystemController.Instance.CurrencySystemManager().SetJSCoin();
            Enter(1);
            Assert.Equal(10000, PlayerDataManager.Instance.JSCoin);
            Assert.True(Data.GetIsPlaying());
            List<int> bracket = Data.GetFullList().ToList();
            string title = TextAt("TournamentCanvas/Title");
            Assert.EndsWith(" Open", title);

            // Setting the driver up again on the same data path and returning to the screen must
            // show the same title and bracket, with bracket[1] as the opponent on the information
            // panel.
            Driver.Setup(DataPath);
            ToTournament();
            Assert.Equal(title, TextAt("TournamentCanvas/Title"));
            Assert.Equal(bracket, Data.GetFullList());
            Assert.Equal(DataManager.Instance.GetCharacterDataById(bracket[1]).FullName, TextAt("TournamentCanvas/Information/OpponentInfo/nameTxt"));
        }

        // Open, Grand Prix and Master Series (World Cup on days 7, 14, 21, 28) draw 8, 16 and 32
        // different players: the player first, the character to unlock last, to meet in the final.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void TheBracketHoldsTheEventsPlayersWithThePlayerFirstAndTheUnlockLast(int eventNumber)
        {
            ToTournament();
            Enter(eventNumber);
            // GetPlaces gives the size for the event type, for example 16 for a Grand Prix, which
            // shows as Top 16 with 8 competitor pairs.
            int size = (int)TournamentTypeData.GetPlaces(Data.GetCurrentEventInfo().GetEventType());
            List<int> bracket = Data.GetFullList();
            Assert.Equal(size, bracket.Distinct().Count());
            Assert.Equal(0, bracket[0]);
            // Index 0 is the player, and the last index is the character unlocked at step 1.
            Assert.Equal(DataManager.Instance.GetCharacterDataByUnlockAt(1).ID, bracket[size - 1]);
            Assert.Equal("Top " + size, TextAt("TournamentCanvas/Competitor/CompetitorTitle"));
            Assert.Equal(size / 2, UnityEngine.Object.FindObjectsOfType<TournamentCompetitor>().Length);
        }

        [Fact]
        public void InfoCompetitorsAndRankingScreens()
        {
            ToTournament();
            Driver.Click("TournamentCanvas/BtnNext");
            Driver.Wait(1f);
            Assert.Equal("World Ranking", TextAt("TournamentCanvas/Title"));
            TournamentRanking[] rows = UnityEngine.Object.FindObjectsOfType<TournamentRanking>();
            // The World Ranking has 33 rows; row 0 is the leader with 3300 points, and row 24 is
            // the player with 900 points and carries the highlight.
            Assert.Equal(33, rows.Length);
            Assert.Equal("Tuan Tran", rows[0].GetPlayer());
            Assert.Equal(3300, rows[0].GetJSPoint());
            Assert.Equal("Player", rows[24].GetPlayer());
            Assert.Equal(900, rows[24].GetJSPoint());
            Assert.NotNull(rows[24].transform.Find("Highlight(Clone)"));
            Driver.Click("TournamentCanvas/BtnBack");
            Driver.Wait(1f);
            Assert.Equal("Select Tournament", TextAt("TournamentCanvas/Title"));

            Enter(2);
            Assert.Equal("Player", TextAt("TournamentCanvas/Information/PlayerInfo/nameTxt"));
            Assert.Equal("30", TextAt("TournamentCanvas/Information/PlayerInfo/offenceTxt"));
            Assert.Equal(DataManager.Instance.GetStadiumbyCountry(Data.GetCountry()).StadiumName, TextAt("TournamentCanvas/Information/StadiumInfo/stadiumNameTxt"));
            Driver.Click("TournamentCanvas/BtnNext");
            Driver.Wait(1f);
            Assert.Equal("Competitors", TextAt("TournamentCanvas/Title"));
            Assert.Equal("Top 16", TextAt("TournamentCanvas/Competitor/CompetitorTitle"));
            TournamentCompetitor[] pairs = UnityEngine.Object.FindObjectsOfType<TournamentCompetitor>();
            Assert.Equal(8, pairs.Length);
            // Each pair shows two neighbouring bracket entries, so pair k holds bracket[2k] and
            // bracket[2k+1] in bracket order.
            Assert.Equal(Data.GetFullList(), pairs.SelectMany(p => new[] { p.GetPlayerOne(), p.GetPlayerTwo() }));
            Driver.Click("TournamentCanvas/BtnBack");
            Driver.Wait(1f);
            Assert.EndsWith(" Grand Prix", TextAt("TournamentCanvas/Title"));
        }

        [Fact]
        public void PlayCostsEnergyAndTheShowdownStoryTypesSkipsAndFadesIntoTheMatch()
        {
            ToTournament();
            Enter(1);
            int opponent = Data.GetCurrentChallenger();
            Play();
            // Play takes 10 energy from the 100 cap and goes through the loading scene to a
            // tournament match to 11 points, in the stadium of the event's country, against the
            // current challenger.
            Assert.Equal(90, PlayerDataManager.Instance.Energy);
            Assert.Equal("LoadingScene", Application.loadedLevelName);
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());
            Assert.Equal(GameMode.TOURNAMENT, DataManager.Instance.GetCurrentGameMode());
            Assert.Equal(11, DataManager.Instance.GetCurrentWinningScore());
            Assert.Equal(DataManager.Instance.GetStadiumbyCountry(Data.GetCountry()).StadiumID, DataManager.Instance.StadiumID);
            Assert.Equal(opponent, DataManager.Instance.GetCharacterData(PlayerType.AI).ID);

            // Two wins take an 8-player Open from Top 8 through Top 4 to the Final.
            FinishMatch(true);
            Play();
            FinishMatch(true);
            Assert.Equal(TournamentPlaces.Final, Data.GetCurrentPlaces());
            Play();
            RunUntilLoaded("StoryScene");
            Driver.Wait(0.3f);
            string dialog = LanguageManager.Instance.GetText("dialog_prematch_9");
            Assert.Equal("Jonas Weber", TextAt("StoryCanvas/CharacterNameTxt"));
            // Shortly after the scene opens, the dialog is only partly typed; the first click
            // completes it and brings up the continue prompt, and the second click moves on to the
            // match.
            Assert.StartsWith(TextAt("StoryCanvas/DialogTxt"), dialog);
            Assert.NotEqual(dialog, TextAt("StoryCanvas/DialogTxt"));
            Assert.Null(GameObject.Find("StoryCanvas/ContinueTxt"));
            Driver.Click("StoryCanvas/Button");
            Assert.Equal(dialog, TextAt("StoryCanvas/DialogTxt"));
            Assert.NotNull(GameObject.Find("StoryCanvas/ContinueTxt"));
            Driver.Click("StoryCanvas/Button");
            RunUntilLoaded("LoadingScene", 2f);
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());
            FinishMatch(true);
            // The third win ends the Open, which counts as one tournament won.
            Assert.Equal(1, Data.GetTotalWin());
        }

        [Fact]
        public void WinsAdvanceToTheRewardRankAndUnlockWhileALossEndsTheTournament()
        {
            ToTournament();
            Enter(1);
            List<int> bracket = Data.GetFullList();
            FinishMatch(true);
            Assert.Equal(TournamentPlaces.Top_4, Data.GetCurrentPlaces());
            Assert.Equal(4, Data.GetCurrentList().Count);
            // After the first round, the challenger comes from the next pair, bracket entries 2
            // and 3.
            Assert.Contains(Data.GetCurrentChallenger(), bracket.GetRange(2, 2));
            FinishMatch(true);
            FinishMatch(true);
            Assert.False(Data.GetIsPlaying());
            // Three wins end the Open: 15000 minus the 5000 fee plus the 10000 reward gives 20000,
            // the rank becomes 24 and character 9 is unlocked.
            Assert.Equal(20000, PlayerDataManager.Instance.JSCoin);
            Assert.Equal(1, Data.GetTotalWin());
            Assert.Equal(1, Data.GetTotalWinOpen());
            Assert.Equal(24, Data.GetCurrentRank());
            Assert.Contains(9, PlayerDataManager.Instance.unlockedCharacterList);
            Assert.Equal("Congratulations! You won the tournament.\nYour world rank is now 24!", TextAt("AlertMessage(Clone)/AlertPopUpBox/Text"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            // Closing the win message leaves the game on the tournament scene.
            Assert.Equal("Tournament", Application.loadedLevelName);

            Enter(2);
            // A loss in the Grand Prix ends it at once, with no message, and is counted against
            // the Grand Prix.
            FinishMatch(false);
            Assert.False(Data.GetIsPlaying());
            Assert.Equal(1, Data.GetTotalLose());
            Assert.Equal(1, Data.GetTotalLoseGrand());
            Assert.Null(GameObject.Find("AlertMessage(Clone)"));
            Assert.Equal("Select Tournament", TextAt("TournamentCanvas/Title"));
        }

        // The state a won World Cup final leaves for the last unlock: the win is recorded for today,
        // the player reaches rank 1 and the jackpot game opens after the message.
        [Fact]
        public void WinningTheLastWorldCupFinalRecordsItAndOpensTheJackpotGameAtRankOne()
        {
            StartToMenu();
            // The data is written as a World Cup in progress at the Final: 23 tournaments won,
            // character 32 to unlock, rank 2, a two-entry bracket of the player and 32, and the
            // final already won. All of it is saved before the screen loads.
            TournamentEventInfo info = new TournamentEventInfo();
            info.SetTournamentEventInfo(2, 16000, 200, Country.JAPAN, TournamentType.World_Cup, 8000, TournamentPlaces.Top_8);
            Data.SetTotalWin(23);
            Data.SetProgress(true, DateTime.Now, TournamentPlaces.Final, info);
            Data.SetUnlockedCharacter(32);
            Data.SetCurrentRank(2);
            Data.SetFullList(new List<int> { 0, 32 });
            Data.SaveTournamentCount();
            Data.SaveEventInfo();
            Data.SaveFullList();
            Data.SaveCurrentList();
            Data.SetMatchState(true);
            Data.SaveTournamentData();
            ToTournament(false);

            Assert.True(Data.CheckWorldCupFinished(DateTime.Now.Date.ToString("dd/MM/yyyy")));
            Assert.Equal(1, Data.GetTotalWinWorldCup());
            Assert.Equal(1, Data.GetCurrentRank());
            // Coins rise by 16000, the number passed second to SetTournamentEventInfo, and the
            // rank moves from 2 to 1.
            Assert.Equal(15000 + 16000, PlayerDataManager.Instance.JSCoin);
            Assert.NotNull(GameObject.Find(List + "Event3/Blocker"));
            // Closing the message goes on to the JackpotGame scene, after which the game counts as
            // finished.
            Driver.Click("AlertMessage(Clone)/btn_1");
            RunUntilLoaded("JackpotGame");
            Assert.True(Data.GetFinishGame());
        }
    }
}
