/*
 * Plays a doubles exhibition match with four chosen characters through its pre-game board, serve
 * formations, rallies and scoring, checks the analytics a finished match logs, and walks through
 * the tutorial started from the menu. StartDoubles must run first in each match test, since it
 * fills DataManager's selections that the doubles scene reads when it loads; PressOk and ToServe
 * then bring the match to the human's serve. RunUntil steps frames until a condition holds or a
 * limit in game seconds runs out, failing with the time and the screen's texts. The lookup
 * properties find their objects on every read, so they follow whichever scene is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Achievement.DailyAchievements;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class DoublesTutorialTests : GameTest
    {
        /// <summary>
        /// Object names of the human's pair and of the AI pair as they appear in the doubles scene.
        /// </summary>
        private static readonly string[] Team = { "Player", "CoPlayer" }, Foes = { "Opponent", "CoOpponent" };

        private DoubleGameplayController2 Gameplay => GameObject.Find("GameController").GetComponent<DoubleGameplayController2>();
        private Ball Shuttle => GameObject.Find("Ball").GetComponent<Ball>();
        private InputController Input => GameObject.Find("InputController").GetComponent<InputController>();
        private GameData Data => DataManager.Instance.GetGameData();

        private static CharDataHolder Holder(string name) => GameObject.Find(name).GetComponent<CharDataHolder>();
        /// <summary>
        /// Anything that is not PLAYER, COPLAYER or AI maps to CoOpponent, NONE included.
        /// </summary>
        private static string Name(PlayerType type) => type == PlayerType.PLAYER ? "Player" : type == PlayerType.COPLAYER ? "CoPlayer" : type == PlayerType.AI ? "Opponent" : "CoOpponent";
        /// <summary>
        /// The human's pair plays the side of negative z, which the shuttle checks in the tests
        /// below rely on.
        /// </summary>
        private static bool South(PlayerType type) => type == PlayerType.PLAYER || type == PlayerType.COPLAYER;

        private string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        private void RunUntil(System.Func<bool> done, float seconds)
        {
            // Allows 60 steps per game second, so a limit of 40 seconds gives at most 2400 frames;
            // the loop stops as soon as done() holds.
            for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
            Assert.True(done(), "t=" + Time.time + " " + string.Join(" | ", Driver.Screen()));
        }

        // As the exhibition selection leaves it for doubles (USA against Spain), then the doubles scene.
        private void StartDoubles(int winningScore = 21)
        {
            DailyAchievementManager.Instance.InitDailyAchievement();
            DataManager data = DataManager.Instance;
            data.OnSaveSelectedGameType(GameType.DOUBLE);
            data.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            int[] ids = { 29, 30, 25, 26 };
            PlayerType[] types = { PlayerType.PLAYER, PlayerType.COPLAYER, PlayerType.AI, PlayerType.COAI };
            // The ids and player types are paired by index, so both arrays must keep the same
            // order.
            for (int i = 0; i < 4; i++) data.OnSaveSelectedCharacter(new SelectedCharacter { id = ids[i], playerType = types[i] });
            data.StadiumID = 1;
            // The analytics test passes 11 so that a game set at 10 points ends with one more won
            // point.
            data.OnSaveSelectedWinningScore(winningScore);
            Engine.LoadScene("InGameDoubleScene");
        }

        private void PressOk()
        {
            RunUntil(() =>
            {
                GameObject ok = GameObject.Find("InformationBoard/InfoButton");
                // Clicks only once the button has finished its scale-in: x scale above 0.99 and no
                // tween still running on it.
                return ok != null && ok.transform.localScale.x > 0.99f && !LeanTween.isTweening(ok);
            }, 40f);
            Driver.Click("InformationBoard/InfoButton");
        }

        private void ToServe()
        {
            // A serve is ready only when all four hold together: the board is gone, the notice
            // reads Serve, the game is serving and player input is on.
            RunUntil(() => GameObject.Find("InformationBoard") == null && Text("InGameUi/NoticeText/ScoredText2") == "Serve" && Gameplay.GetIsServing() && Input.GetIsPlayerInputEnabled(), 40f);
        }

        private static void AssertFormation(string[] team, bool attack)
        {
            FormationPosition[] expected = attack ? new[] { FormationPosition.ATTACK_1, FormationPosition.ATTACK_2 } : new[] { FormationPosition.DEFENSE_1, FormationPosition.DEFENSE_2 };
            // Sorting by enum value makes the check ignore which team-mate holds which of the two
            // slots.
            Assert.Equal(expected, team.Select(n => Holder(n).formationPosition).OrderBy(f => f));
        }

        [Fact]
        public void DoublesServeFormationsChangeByShotAndTheSwipeDrivesTheTeamMateNearestTheShuttle()
        {
            StartDoubles();
            RunUntil(() => GameObject.Find("ContentBox/PreGame") != null, 10f);
            Assert.Equal("Miller/Brooks", Text("ContentBox/PreGame/P1Name"));
            Assert.Equal("Ruiz/Vidal", Text("ContentBox/PreGame/P2Name"));
            Assert.NotNull(GameObject.Find("CiCoOpponent"));
            PressOk();
            ToServe();
            // The server always takes ATTACK_1, its pair attacks and the receiving pair defends.
            PlayerType server = Gameplay.GetCurrentStarter();
            Assert.Equal(FormationPosition.ATTACK_1, Holder(Name(server)).formationPosition);
            AssertFormation(South(server) ? Team : Foes, true);
            AssertFormation(South(server) ? Foes : Team, false);

            // At each swipe the team-mate nearer the shuttle's landing point plays it; after each shot the
            // hitter's pair goes back to defend a clear and forward for any other shot.
            int swipes = 0;
            PlayerType sender = PlayerType.NONE;
            Input.OnSwipeComplete += () =>
            {
                // Serve swipes are not counted or checked, so only rally swipes are.
                if (Gameplay.GetIsServe()) return;
                swipes++;
                Vector3 target = Shuttle.GetTargetPosition();
                // The team-mate nearer the shuttle's target point must be the one the game made
                // the current hitter.
                string nearest = Team.OrderBy(n => Vector3.Distance(GameObject.Find(n).transform.position, target)).First();
                Assert.Equal(nearest, Name(Gameplay.GetCurrentHitter()));
            };
            RunUntil(() =>
            {
                // It is the human's turn only when the south pair is to hit and both swipes and
                // player input are enabled.
                bool turn = South(Gameplay.GetCurrentHitter()) && Input.GetEnableSwipe() && Input.GetIsPlayerInputEnabled();
                // Swipes on the serve, or during a rally once the moving shuttle is over the south
                // half (z below −0.5); the same upward swipe is used each time.
                if (turn && (Gameplay.GetIsServing() || Shuttle.transform.position.z < -0.5f && Shuttle.CurrentMovementType != Ball.MovementType.None))
                {
                    Driver.Swipe(new Vector2(640, 150), new Vector2(600, 450));
                }
                Ball.MovementType shot = Shuttle.CurrentMovementType;
                // Checks once per change of sender, during rallies only, and only for movement
                // types declared after Bounce, which the enum order treats as shots.
                if (Gameplay.GetCurrentSender() != sender && shot > Ball.MovementType.Bounce && !Gameplay.GetIsServe())
                {
                    sender = Gameplay.GetCurrentSender();
                    // A clear or underarm clear sends the hitter's pair back to defend; any other
                    // shot puts it in attack.
                    AssertFormation(South(sender) ? Team : Foes, shot != Ball.MovementType.Clear && shot != Ball.MovementType.UnderarmClear);
                }
                // Ends after three rally swipes; fewer within 180 game seconds fails the test.
                return swipes >= 3;
            }, 180f);
        }

        // Behind the pre-game board the four players' stand-ins rally without end, each side's two
        // taking turns, while the cinematic cameras change scene; OK takes them away for the match.
        [Fact]
        public void CinematicRallyBehindTheBoardGoesOnWithoutEndAndLeavesForTheMatch()
        {
            StartDoubles();
            string[] players = { "CiPlayer", "CiCoPlayer", "CiOpponent", "CiCoOpponent" };
            CinematicsGameplayController rally = GameObject.Find("GameController").GetComponent<CinematicsGameplayController>();
            HashSet<string> hitters = new HashSet<string>();
            // Gives the first of Scene1 to Scene5 under CinematicsController that exists, or null
            // when none does, so a null in the set marks a frame without a camera scene.
            System.Func<string> camera = () => Enumerable.Range(1, 5).Select(n => "CinematicsController/Scene" + n).FirstOrDefault(p => GameObject.Find(p) != null);
            HashSet<string> cameras = new HashSet<string>();
            int shots = 0;
            PlayerType sender = PlayerType.NONE;
            // Runs 3600 frames, one minute of game time, without pressing OK, so the board stays
            // up all along.
            for (int i = 0; i < 60 * 60; i++)
            {
                Engine.Step();
                cameras.Add(camera());
                // Only a frame where the sender changes counts as a new shot.
                if (rally.GetCurrentSender() == sender) continue;
                sender = rally.GetCurrentSender();
                shots++;
                Vector3 ball = Shuttle.transform.position;
                hitters.Add(players.OrderBy(n => Vector3.Distance(GameObject.Find(n).transform.position, ball)).First());
                // A shot sent by PLAYER leaves the shuttle on the negative-z side; any other
                // sender leaves it on the positive side.
                Assert.Equal(sender == PlayerType.PLAYER, ball.z < 0f);
            }
            Assert.True(shots > 30, "shots " + shots);
            Assert.Equal(players.OrderBy(n => n), hitters.OrderBy(n => n));
            Assert.Equal(0, Data.player.Score[0] + Data.opponent.Score[0]);
            Assert.DoesNotContain(null, cameras);
            Assert.True(cameras.Count > 1);
            PressOk();
            ToServe();
            Assert.All(players, n => Assert.Null(GameObject.Find(n)));
            Assert.Null(GameObject.Find("CinematicsController"));
        }

        // A side keeps the serve while it wins: the same server changes court; a side that wins the
        // serve back serves from its right court on an even score and its left on an odd one. The
        // human's side wins or loses its serves by the debug keys; the AI's serves go unanswered.
        [Fact]
        public void DoublesScoringKeepsOrPassesTheServeAndTheServerCourtFollowsTheScore()
        {
            StartDoubles();
            PressOk();
            for (int point = 0; point < 6; point++)
            {
                ToServe();
                PlayerType server = Gameplay.GetCurrentStarter();
                // The sign of the server's x tells its court before the point is played.
                float court = GameObject.Find(Name(server)).transform.position.x;
                int player = Data.player.Score[0], opponent = Data.opponent.Score[0];
                // Only when the south pair serves is a key pressed: Q on points 0, 1, 3 and 4, W
                // on points 2 and 5 (point % 3 == 2); when the AI serves nothing is pressed.
                if (South(server)) Driver.Key(point % 3 == 2 ? KeyCode.W : KeyCode.Q);
                // Waits for the combined score to rise by one, then tells the winner by whose
                // score rose.
                RunUntil(() => Data.player.Score[0] + Data.opponent.Score[0] > player + opponent, 20f);
                bool south = Data.player.Score[0] > player;
                ToServe();
                int score = south ? Data.player.Score[0] : Data.opponent.Score[0];
                // The winning side's score shows in its own score display.
                Assert.Equal(score.ToString(), Text(south ? "InGameUi/ScoreDisplay/Player1Score1" : "InGameUi/ScoreDisplay/Player2Score1"));
                PlayerType next = Gameplay.GetCurrentStarter();
                float x = GameObject.Find(Name(next)).transform.position.x;
                Assert.Equal(south, South(next));
                // When the serving side wins, the same player serves again from the other court,
                // so the x values have opposite signs and their product is negative.
                if (South(server) == south)
                {
                    Assert.Equal(server, next);
                    Assert.True(x * court < 0f);
                }
                // The right court is +x for the south pair, -x for the north pair.
                Assert.Equal(score % 2 == 0 == south, x > 0f);
            }
        }

        // The analytics screen's rows: each item's title and result.
        private static string[] Rows() => GameObject.Find("Canvas/ScrollArea/ScrollItem").GetComponentsInChildren<Text>()
            .GroupBy(t => t.transform.parent).Select(g => g.First().text + "=" + g.Last().text).ToArray();

        [Fact]
        public void WonDoublesMatchLogsItsSessionTheAnalyticsScreenListsItAndDeleteAllClearsIt()
        {
            AnalyticController.countEventKeys = null; // as a new run: the logged keys are read from the saved prefs
            AnalyticController.analyticItemList = null;
            StartDoubles(11);
            PressOk();
            for (int game = 0; game < 2; game++)
            {
                ToServe();
                // At 10 to 4 in the current game, the point Q wins brings the south pair to 11,
                // the winning score passed above, and ends the game.
                Data.player.Score[Data.CurrentGameCount] = 10;
                Data.opponent.Score[Data.CurrentGameCount] = 4;
                Driver.Key(KeyCode.Q);
                // Seven seconds let the game end; after the first game OK starts the second, after
                // the second the result board follows.
                Driver.Wait(7f);
                if (game == 0) PressOk();
            }
            RunUntil(() => GameObject.Find("ContentBox/Result") != null, 40f);
            Assert.Equal("Miller/Brooks", Text("ContentBox/Result/Player1Stat/TxtPlayer1Name"));
            // Two games won give the pair's match point of 2.
            Assert.Equal("2", Text("ContentBox/Result/Player1Stat/TxtPlayer1MatchPoint"));
            // The match is logged in PlayerPrefs as one session with a win and its total time
            // among the session's keys.
            Assert.Equal("1", PlayerPrefs.GetString("SessionCount"));
            Assert.Equal("1,", PlayerPrefs.GetString("Game_win"));
            Assert.Contains("Time_totalSeconds", PlayerPrefs.GetString("SessionAnalyticKeys"));
            PressOk();
            RunUntilLoaded("LocalAnalyticScene");
            Driver.Frames(1);
            string[] rows = Rows();
            // Each row joins an item's title and result; the first three are the header, the
            // session count and the per-session header.
            Assert.Equal(new[] { "Count Title=Total", "SessionCount=1", "Session=Average" }, rows.Take(3));
            Assert.Contains("Game_win=1", rows);
            Assert.Contains(rows, r => r.StartsWith("Time_totalSeconds="));

            // Delete all removes the session keys from PlayerPrefs right on the click.
            Driver.Click("Canvas/BtnDeleteAll");
            Assert.False(PlayerPrefs.HasKey("SessionCount"));
            Assert.False(PlayerPrefs.HasKey("SessionAnalyticKeys"));
            Driver.Click("Canvas/BtnMainMenu");
            RunUntilLoaded("MainMenu");
        }

        // How to play from the menu: the tutorial's box types each step's text; once typed the step
        // waits for its input (a wrong one leaves it), the game standing still from the second step on.
        private void TutorialStep(string title, string text)
        {
            // A step is ready once the tutorial canvas is shown, its title and text are fully
            // typed and swipes are enabled again.
            RunUntil(() => GameObject.Find("TutorialCanvas/Tutorial") != null && Text("TxtTutorialTitle") == title && Text("TxtTutorial") == text && Input.GetEnableSwipe(), 30f);
        }

        [Fact]
        public void TutorialRunsItsSevenStepsInOrderAndTheFinalTapReturnsToTheMenu()
        {
            StartToMenu();
            Driver.Wait(2f);
            Driver.Click("StartPage/BtnStart");
            Driver.Wait(2f);
            Driver.Click("HomeMenu/BtnHowToPlay");
            RunUntilLoaded("TutorialScene");
            // up to top is an upward swipe, top to up a downward one, high to low a downward swipe
            // from high on the screen.
            Vector2 up = new Vector2(640, 150), top = new Vector2(660, 450), high = new Vector2(640, 650), low = new Vector2(640, 100);
            TutorialStep("How to Play", "Welcome to Jumpsmash! Let's learn the basics. Tap to continue.");
            Driver.Tap(640, 360);
            TutorialStep("Serve", "Swipe up to serve the shuttlecock over the net.");
            // A downward swipe is the wrong input for the serve step, so the same step is still
            // shown a second later.
            Driver.Swipe(top, up);
            Driver.Wait(1f);
            TutorialStep("Serve", "Swipe up to serve the shuttlecock over the net.");
            Driver.Swipe(up, top);
            TutorialStep("Direction", "Swipe up, left or right: the angle of your swipe sets where the shuttlecock goes.");
            // From the second step on, time stands still (timeScale 0) and the camera blur is at
            // 75 while a step waits for its input.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(75f, GameObject.Find("GameCamera").GetComponent<Vignetting>().blur);
            Driver.Swipe(up, new Vector2(560, 450));
            // The right input sets time going again until the next step.
            Assert.Equal(1f, Time.timeScale);
            TutorialStep("Smash", "When the shuttlecock is high, swipe down to smash it.");
            // An upward swipe is wrong for the smash step, so time stays stopped and the step
            // stays.
            Driver.Swipe(up, top);
            Assert.Equal(0f, Time.timeScale);
            TutorialStep("Smash", "When the shuttlecock is high, swipe down to smash it.");
            Driver.Swipe(high, low);
            TutorialStep("Supershot", "When the supershot bar is full, swipe with two fingers to fire a supershot.");
            // Two start and end pairs make the two-finger swipe.
            Driver.Swipe(new Vector2(600, 150), new Vector2(600, 450), new Vector2(700, 150), new Vector2(700, 450));
            TutorialStep("Finish It!", "Smash the return to win the point.");
            Driver.Swipe(high, low);
            TutorialStep("Well Done!", "You are ready to play. Tap to go back to the menu.");
            Driver.Tap(640, 360);
            RunUntilLoaded("MainMenu");
            Assert.Equal(1f, Time.timeScale);
            // Finishing the tutorial leaves time running and clears the first-time flag.
            Assert.False(PlayerDataManager.Instance.IsFirstTime);
        }
    }
}
