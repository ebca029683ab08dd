/*
 * Drives the single-player exhibition match scene end to end. Each test seeds DataManager the way
 * the menu would, loads InGameScene, steps the engine frame by frame, and asserts on scene
 * objects, UI texts and GameData. StartMatch must run first. PressOk and ToFirstServe then dismiss
 * the opening information board and wait until a serve is possible with player input on. RunUntil
 * is the shared wait, and ShuttleComing and PlayersTurn let rally loops react each frame to whose
 * turn it is. As the tests use them, the Q and W keys score a point for the player and for the
 * opponent respectively.
 */
using System.Linq;
using Achievement.DailyAchievements;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class MatchTests : GameTest
    {
        /// <summary>
        /// Each of these properties looks its object up by name on every read, so it follows the
        /// current scene; it throws if the object is absent.
        /// </summary>
        private SingleGameplayController Gameplay => GameObject.Find("GameController").GetComponent<SingleGameplayController>();
        private Ball Shuttle => GameObject.Find("Ball").GetComponent<Ball>();
        private InputController Input => GameObject.Find("InputController").GetComponent<InputController>();
        private GameData Data => DataManager.Instance.GetGameData();

        // DataManager as the menu and the exhibition selection leave it, then the match scene.
        private void StartMatch(int winningScore = 21)
        {
            // Daily achievements are initialised before the selections are saved; the lost-match
            // test later reads achievement data that the match fills in.
            DailyAchievementManager.Instance.InitDailyAchievement();
            DataManager data = DataManager.Instance;
            data.OnSaveSelectedGameType(GameType.SINGLE);
            data.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            // The first saved character is the human player and the second is the AI; ids 1 and 2
            // decide the names the board and notices show.
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = 1, playerType = PlayerType.PLAYER });
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = 2, playerType = PlayerType.AI });
            data.StadiumID = 1;
            // The default of 21 gives a full game; the board and result tests pass 11 to reach
            // game point sooner.
            data.OnSaveSelectedWinningScore(winningScore);
            // The scene is loaded last, so it reads the selections saved above.
            Engine.LoadScene("InGameScene");
        }

        private string Text(string path)
        {
            // Throws if no object is found at the path, which makes a missing label fail the test.
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        private void RunUntil(System.Func<bool> done, float seconds)
        {
            // The engine steps at 60 frames per simulated second, so 10f allows up to 600 steps;
            // the loop stops as soon as done holds. The assertion then checks done once more and,
            // on failure, reports the time and the screen lines joined by " | ".
            for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
            Assert.True(done(), "t=" + Time.time + " " + string.Join(" | ", Driver.Screen()));
        }

        // The info board's OK once it has popped in (and the content the board shows with it).
        private void PressOk(string content = null)
        {
            RunUntil(() =>
            {
                GameObject ok = GameObject.Find("InformationBoard/InfoButton");
                // Scale above 0.99 with no running tween means the pop-in has finished, so the
                // click lands on a settled button. A content path makes the wait also require that
                // page to be on the board.
                return ok != null && ok.transform.localScale.x > 0.99f && !LeanTween.isTweening(ok)
                    && (content == null || GameObject.Find(content) != null);
            }, 40f);
            Driver.Click("InformationBoard/InfoButton");
        }

        private void ToFirstServe()
        {
            // After OK, the board leaves and the first serve is set up; input must be on before
            // any swipe counts.
            PressOk();
            RunUntil(() => Gameplay.GetIsServing() && Input.GetIsPlayerInputEnabled(), 10f);
        }

        /// <summary>
        /// Any of the three conditions alone is not enough: the player must be the hitter, and both
        /// swipe and player input must be enabled.
        /// </summary>
        private bool PlayersTurn => Gameplay.GetCurrentHitter() == PlayerType.PLAYER && Input.GetEnableSwipe() && Input.GetIsPlayerInputEnabled();

        // Serves when it is the player's serve; true when the shuttle comes at the player.
        private bool ShuttleComing()
        {
            // This is an upward swipe from near the bottom of the screen, used for both serves and
            // returns.
            if (PlayersTurn && Gameplay.GetIsServing()) Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
            // Negative z is the player's half; below -0.5 the shuttle has crossed and is still in
            // flight toward the player.
            return PlayersTurn && !Gameplay.GetIsServing() && Shuttle.transform.position.z < -0.5f && Shuttle.CurrentMovementType != Ball.MovementType.None;
        }

        /// <summary>
        /// The total for the current game rises by exactly one per finished rally, which lets tests
        /// wait for the next point.
        /// </summary>
        private int Points => Data.player.Score[Data.CurrentGameCount] + Data.opponent.Score[Data.CurrentGameCount];

        [Fact]
        public void MatchOpensWithTheBoardAndCoinTossThenARoundWithAServe()
        {
            StartMatch();
            RunUntil(() => GameObject.Find("ContentBox/PreGame") != null, 10f);
            Assert.Equal("Exhibition Match", Text("InformationBoard/TxtGameTitle"));
            Assert.Equal("Chen Wei", Text("ContentBox/PreGame/P1Name"));
            Assert.Equal("Liu Yang", Text("ContentBox/PreGame/P2Name"));
            // GameCount ends with the game number, here the first game.
            Assert.EndsWith("1", Text("ContentBox/PreGame/GameCount"));
            // CiPlayer is present while the board shows and is gone once the first serve is
            // reached.
            Assert.NotNull(GameObject.Find("CiPlayer"));

            ToFirstServe();
            Assert.Null(GameObject.Find("InformationBoard"));
            Assert.Null(GameObject.Find("CiPlayer"));
            Assert.Equal("Serve", Text("InGameUi/NoticeText/ScoredText2"));
            string server = Text("InGameUi/NoticeText/ScoredText");
            // The name on the notice picks the server, and the shuttle must sit within 1.5 units
            // of that character.
            Vector3 at = GameObject.Find(server == "Chen Wei" ? "Player" : "Opponent").transform.position;
            Assert.True(Vector3.Distance(at, Shuttle.transform.position) < 1.5f);
            // At a serve, the starter and the hitter are the same side.
            Assert.Equal(Gameplay.GetCurrentStarter(), Gameplay.GetCurrentHitter());
            Assert.Equal("0", Text("InGameUi/ScoreDisplay/Player1Score1"));
            Assert.Equal("0", Text("InGameUi/ScoreDisplay/Player2Score1"));
        }

        [Fact]
        public void SwipeSendsTheShuttleOverAndTheAiAnswersOrMisses()
        {
            StartMatch();
            ToFirstServe();
            // The player swipes at each shuttle that comes (a shuttle out of reach is missed) until a shot goes over.
            RunUntil(() =>
            {
                // A swipe is only made while the shuttle is on the player's half, so it can miss.
                // The loop ends once the player's own shot is in flight.
                if (ShuttleComing()) Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
                return Gameplay.GetCurrentSender() == PlayerType.PLAYER && !Gameplay.GetIsServing() && Shuttle.CurrentMovementType != Ball.MovementType.None;
            }, 60f);
            // A target with positive z lies on the AI's half.
            Assert.True(Shuttle.GetTargetPosition().z > 0f);
            Assert.Contains(Shuttle.CurrentMovementType, new[] { Ball.MovementType.Clear, Ball.MovementType.UnderarmClear, Ball.MovementType.Drive, Ball.MovementType.DropShot, Ball.MovementType.Net, Ball.MovementType.BackSmash, Ball.MovementType.Flat });
            int points = Points;
            // After the shot crosses, either the rally ends with a point or the AI returns it
            // toward the player's half.
            RunUntil(() => Points > points || (Gameplay.GetCurrentHitter() == PlayerType.PLAYER && Shuttle.GetTargetPosition().z < 0f), 10f);
        }

        [Fact]
        public void ShuttleLandingScoresTheRallyTheLineJudgeSignalsAndTheWinnerServes()
        {
            StartMatch();
            ToFirstServe();
            // ShuttleComing also serves for the player, so the first shot in flight can be from
            // either side. Its target is kept as the expected landing spot.
            RunUntil(() => { ShuttleComing(); return Gameplay.GetCurrentSender() != PlayerType.NONE && Shuttle.CurrentMovementType != Ball.MovementType.None; }, 15f);
            Vector3 landing = Shuttle.GetTargetPosition();
            RunUntil(() => Points == 1, 10f);
            // Ten frames give the linesmen's animators time to enter their In or Out state.
            Driver.Frames(10);
            bool landed = Vector3.Distance(Shuttle.transform.position, landing) < 0.5f;
            // There are ten linesmen: five positions on each of the player and foe sides.
            bool judged = new[] { "player", "foe" }.SelectMany(s => new[] { "L", "R", "C", "CL", "CR" }.Select(p => GameObject.Find("linesman_" + p + "_" + s).GetComponent<Animator>()))
                .Any(a => a.GetCurrentAnimatorStateInfo(0).IsName("In") || a.GetCurrentAnimatorStateInfo(0).IsName("Out"));
            // The judges watch the lines (|x| > 2, |z| > 4.5); a shuttle in the middle or in the net goes unsignalled.
            if (landed && (Mathf.Abs(landing.x) > 2.2f || Mathf.Abs(landing.z) > 4.7f)) Assert.True(judged);
            // The gap between the 1.8/4.3 and 2.2/4.7 bounds leaves a band near the lines where
            // either outcome is accepted. For example, a landing at x 2.5 must be signalled, one
            // at x 1.0 with z 2.0 must not, and one at x 2.0 is not checked.
            if (landed && Mathf.Abs(landing.x) < 1.8f && Mathf.Abs(landing.z) < 4.3f) Assert.False(judged);
            // Only one point has been played, so a score of 1 for the player means the player won
            // it.
            bool playerPoint = Data.player.Score[0] == 1;
            RunUntil(() => Text("InGameUi/NoticeText/ScoredText2") == "Serve" && Gameplay.GetIsServing(), 15f);
            Assert.Equal(playerPoint ? "1" : "0", Text("InGameUi/ScoreDisplay/Player1Score1"));
            Assert.Equal(playerPoint ? "0" : "1", Text("InGameUi/ScoreDisplay/Player2Score1"));
            // The rally winner becomes the next starter and is named on the serve notice.
            Assert.Equal(playerPoint ? PlayerType.PLAYER : PlayerType.AI, Gameplay.GetCurrentStarter());
            Assert.Equal(playerPoint ? "Chen Wei" : "Liu Yang", Text("InGameUi/NoticeText/ScoredText"));
        }

        // A point at 19-20 levels at 20-20: the game goes on to 22; at 29-29 the cap of 30 holds.
        [Theory]
        [InlineData(19, 20, 22)]
        [InlineData(28, 29, 30)]
        public void LevelAtGamePointPushesTheWinningScoreUpToTheCap(int player, int opponent, int winning)
        {
            StartMatch();
            ToFirstServe();
            // The opponent is put one point short of the winning score, so the player's point
            // levels at game point. With 19-20 and 21 to win, the point makes 20-20 and the target
            // becomes 22; with 28-29 it starts at 30 and stays 30.
            Data.WinningScore = opponent + 1;
            Data.player.Score[0] = player;
            Data.opponent.Score[0] = opponent;
            Driver.Key(KeyCode.Q);
            Driver.Wait(1f);
            Assert.Equal(winning, Data.WinningScore);
            // The game index stays 0, showing that the level score did not end the game.
            Assert.Equal(0, Data.CurrentGameCount);
            Assert.Equal((player + 1).ToString(), Text("InGameUi/ScoreDisplay/Player1Score1"));
        }

        [Fact]
        public void TwoFingerSwipeFiresABoughtSupershotAndTappingTheBarSpendsAStaminaCharge()
        {
            // Charges are set before the match so the in-game counters start from them.
            PlayerDataManager.Instance.Supershot = 1;
            PlayerDataManager.Instance.Stamina = 1;
            StartMatch();
            ToFirstServe();
            Assert.Equal("1", Text("InGameUi/Supershot/ImgSs/TxtSupershotCount"));
            RunUntil(ShuttleComing, 15f);
            // Two fingers at x 600 and 700 move up in parallel, which the game reads as a
            // two-finger swipe.
            Driver.Swipe(new Vector2(600, 150), new Vector2(600, 450), new Vector2(700, 150), new Vector2(700, 450));
            // The supershot charge is spent at the swipe itself, before the shot lands.
            Assert.Equal(0, PlayerDataManager.Instance.Supershot);
            Assert.Equal("0", Text("InGameUi/Supershot/ImgSs/TxtSupershotCount"));
            RunUntil(() => Gameplay.GetCurrentHitter() == PlayerType.AI, 5f);
            Assert.True(Shuttle.GetTargetPosition().z > 0f);

            // Stamina is lowered by 40 (of 100) before the tap; the tap on the Energy bar then
            // takes the one stamina charge and its counter shows 0.
            GameObject.Find("Player").GetComponent<CharDataHolder>().Stamina.Decrement(40f, 100f);
            Driver.Click("InGameUi/Energy");
            Assert.Equal(0, PlayerDataManager.Instance.Stamina);
            Assert.Equal("0", Text("InGameUi/Energy/ImgE/TxtEnergyCount"));
        }

        // A supershot fired in the smash slow motion ends the slow motion: the match plays on.
        [Fact]
        public void SupershotInTheSmashSlowMotionEndsItAndTheMatchPlaysOn()
        {
            PlayerDataManager.Instance.Supershot = 1;
            StartMatch();
            ToFirstServe();
            // The player returns each shuttle late, until the AI hits one that the player can smash.
            RunUntil(() =>
            {
                // A time scale below 0.5 on the player's turn is the smash slow motion, which ends
                // the search.
                if (PlayersTurn && !Gameplay.GetIsServing() && Time.timeScale < 0.5f) return true;
                // Returning only once the shuttle is past z -3 makes the return late.
                if (ShuttleComing() && Shuttle.transform.position.z < -3f) Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
                return false;
            }, 120f);
            Driver.Swipe(new Vector2(600, 150), new Vector2(600, 450), new Vector2(700, 150), new Vector2(700, 450));
            Assert.Equal(0, PlayerDataManager.Instance.Supershot);
            // Once slow motion ends, the time scale is back to 1 and the AI is the hitter, so play
            // goes on.
            RunUntil(() => Time.timeScale == 1f && Gameplay.GetCurrentHitter() == PlayerType.AI, 5f);
        }

        // Two fingers put down while the board goes and still moving when the first serve turns the
        // input on are read from there as a two-finger swipe.
        [Fact]
        public void TwoFingersMovingWhenTheInputComesOnAreReadAsATwoFingerSwipe()
        {
            StartMatch();
            // Only the board is dismissed; the serve and input are not waited for, so the fingers
            // go down while the board leaves.
            PressOk();
            int doubleSwipes = 0, frame = 0;
            Input.OnDoubleSwipeComplete += () => doubleSwipes++;
            // Each finger keeps its id, and its y grows with frame, so every step moves both
            // fingers up by one pixel.
            System.Func<TouchPhase, Touch[]> fingers = phase => new[] { 600f, 700f }.Select((x, id) => new Touch { fingerId = id, position = new Vector2(x, 150 + frame), deltaPosition = new Vector2(0, 1), phase = phase }).ToArray();
            // Began is sent once; every later frame sends Moved until the swipe is read.
            UnityEngine.Input.SetTouches(fingers(TouchPhase.Began));
            RunUntil(() =>
            {
                frame++;
                UnityEngine.Input.SetTouches(fingers(TouchPhase.Moved));
                return doubleSwipes > 0;
            }, 15f);
            // The touches are cleared so that no finger lingers into later steps; the counter must
            // show exactly one swipe.
            UnityEngine.Input.SetTouches();
            Assert.Equal(1, doubleSwipes);
        }

        // Taps from a point on (close-up, logo wipe, next serve) and through the board after the game's
        // last point all find the game camera, which reads them.
        [Fact]
        public void TapsAfterAPointAndOnTheBoardBetweenGamesFindTheGameCamera()
        {
            // An 11-point game is used so that 10 plus one point ends the first game.
            StartMatch(11);
            ToFirstServe();
            foreach (int score in new[] { 0, 10 })
            {
                // With 0 the Q point is an ordinary 1-0 point, and the taps go through the
                // close-up, wipe and next serve until 40 tries pass. With 10 the point wins the
                // game, and the taps go on until the second game's PreGame page shows.
                Data.player.Score[0] = score;
                Driver.Key(KeyCode.Q);
                for (int i = 0; i < 40 && GameObject.Find("ContentBox/PreGame") == null; i++)
                {
                    Driver.Wait(0.2f);
                    Driver.Tap(640, 360);
                }
            }
            Assert.NotNull(GameObject.Find("ContentBox/PreGame"));
            // No tap during these phases may raise an engine error.
            Assert.Empty(Engine.Errors);
        }

        // After the first game the board shows its score, then the next game's page, which stays until OK.
        [Fact]
        public void BoardAfterTheFirstGameWaitsForOkThenTheSecondGameStarts()
        {
            StartMatch(11);
            ToFirstServe();
            // The player is one point short in an 11-point game, so Q wins the first game.
            Data.player.Score[0] = 10;
            Driver.Key(KeyCode.Q);
            RunUntil(() => GameObject.Find("ContentBox/PostGame") != null, 20f);
            Assert.Equal("Chen Wei Won!", Text("ContentBox/PostGame/TxtWinner"));
            RunUntil(() => GameObject.Find("ContentBox/PreGame") != null, 20f);
            // Ten more seconds show that the next game's page does not leave on its own.
            Driver.Wait(10f);
            Assert.NotNull(GameObject.Find("ContentBox/PreGame"));
            Assert.EndsWith("2", Text("ContentBox/PreGame/GameCount"));
            PressOk("ContentBox/PreGame");
            RunUntil(() => GameObject.Find("InformationBoard") == null && Gameplay.GetIsServing() && Input.GetIsPlayerInputEnabled(), 10f);
            // The second game has index 1.
            Assert.Equal(1, Data.CurrentGameCount);
        }

        [Fact]
        public void MatchLostInTwoGamesShowsTheResultSavesProgressAndOkLeavesForTheAnalytics()
        {
            StartMatch(11);
            ToFirstServe();
            for (int game = 0; game < 2; game++)
            {
                RunUntil(() => GameObject.Find("InformationBoard") == null && Gameplay.GetIsServing() && Input.GetIsPlayerInputEnabled(), 40f);
                // Each game is set to 3-10, and W gives the opponent the eleventh point.
                Data.player.Score[Data.CurrentGameCount] = 3;
                Data.opponent.Score[Data.CurrentGameCount] = 10;
                Driver.Key(KeyCode.W);
                Driver.Wait(7f);
                // Only the first game is followed by the next game's page, which needs OK; the
                // second game leads to the result.
                if (game == 0) PressOk("ContentBox/PreGame");
            }
            RunUntil(() => GameObject.Find("ContentBox/Result") != null, 40f);
            Assert.Equal("Chen Wei", Text("ContentBox/Result/Player1Stat/TxtPlayer1Name"));
            Assert.Equal("0", Text("ContentBox/Result/Player1Stat/TxtPlayer1MatchPoint"));
            Assert.Equal("2", Text("ContentBox/Result/Player2Stat/TxtPlayer2MatchPoint"));
            Assert.Equal(Data.MatchDuration, Text("ContentBox/Result/Player1Stat/TxtPlayer1MatchDuration"));
            Assert.Equal(Data.player.stat.NetPlay.ToString(), Text("ContentBox/Result/Player1Stat/TxtPlayer1NetPlay"));
            Assert.Equal(Data.opponent.stat.NetPlay.ToString(), Text("ContentBox/Result/Player2Stat/TxtPlayer2NetPlay"));
            // The AI side is recorded as PLAYER2 when it wins, and the lost match does not mark
            // WinGame.
            Assert.Equal(PlayerType.PLAYER2, DataManager.Instance.WinnerType);
            Assert.False(DataManager.Instance.DailyAchievementData.WinGame);
            Assert.True(PlayerDataManager.Instance.dailyAchievementDict.Count > 0);
            // The result stays for ten seconds until OK is pressed.
            Driver.Wait(10f);
            Assert.NotNull(GameObject.Find("ContentBox/Result"));
            PressOk();
            RunUntil(() => Loaded.Contains("LocalAnalyticScene"), 20f);
            // Leaving goes through LoadingScene to LocalAnalyticScene.
            Assert.Equal(new[] { "InGameScene", "LoadingScene", "LocalAnalyticScene" }, Loaded);
            // Setting up again from the same data path and still finding achievement entries shows
            // the progress was saved.
            Driver.Setup(DataPath);
            Assert.True(PlayerDataManager.Instance.dailyAchievementDict.Count > 0);
        }

        [Fact]
        public void PauseStopsTimeResumesAndQuitWithConfirmationReturnsToTheMenu()
        {
            StartMatch();
            ToFirstServe();
            // P pauses by setting the time scale to 0, so the shuttle does not move during the
            // wait.
            Driver.Key(KeyCode.P);
            Assert.Equal(0f, Time.timeScale);
            Vector3 ball = Shuttle.transform.position;
            Driver.Wait(1f);
            Assert.Equal(ball, Shuttle.transform.position);
            Assert.NotNull(GameObject.Find("InGameUi/PauseMenuPanel"));
            // BtnBack resumes play, restoring the time scale and closing the panel.
            Driver.Click("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("InGameUi/PauseMenuPanel"));

            RunUntil(() => GameObject.Find("InGameUi/PauseButton") != null, 5f);
            Driver.Click("InGameUi/PauseButton");
            Driver.Click("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext");
            // btn_2 on the confirmation leaves the game paused.
            Driver.Click("ConfirmationMessage(Clone)/btn_2");
            Assert.Equal(0f, Time.timeScale);
            Driver.Click("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext");
            // btn_1 confirms the quit; the menu loads with the time scale back at 1.
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            RunUntil(() => Application.loadedLevelName == "MainMenu", 30f);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
