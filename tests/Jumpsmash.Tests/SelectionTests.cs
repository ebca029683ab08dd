/*
 * Works the exhibition selection screen. Each test saves a game type and mode into DataManager and
 * loads the selection scene. It then picks characters, stadium and points by taps and swipes, and
 * checks what DataManager holds once the match starts. StartMatch stops at the loading screen and
 * checks which scene is queued next; only the JS+ test loads the match scene itself. Grid boxes
 * are found by their clone names, and a tap that leaves the pick unchanged shows that the box was
 * refused.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class SelectionTests : GameTest
    {
        // As the menu's Exhibition Single / Double leaves it: the game type and mode saved, scene 5 loaded.
        private void Open(GameType type)
        {
            DataManager.Instance.OnSaveSelectedGameType(type);
            DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            Engine.LoadScene("SelectionScene");
            Driver.Wait(1f);
        }

        // A tap on a slide area opens its grid; a tap on each box; Next (OK) closes it.
        private void Pick(string slideArea, params string[] boxes)
        {
            Driver.Click(slideArea);
            Driver.Wait(1.2f);
            foreach (string box in boxes) Driver.Click(box);
            Driver.Click("Selection/nextButton");
            Driver.Wait(1.2f);
        }

        // Next shows the JS+ step, whose Start starts the match: the loading screen comes up for the match scene.
        private void StartMatch(string matchScene)
        {
            Driver.Click("Selection/nextButton");
            Driver.Wait(2f);
            Driver.Click("Selection/nextButton");
            // Runs only until the loading screen is in, then reads the queued scene; the match
            // scene itself is not loaded.
            RunUntilLoaded("LoadingScene");
            Assert.Equal(matchScene, SceneManager.GetInstance().GetNextLevel());
            SceneManager.GetInstance().SetIsLoading(false);
        }

        private static string Text(string path)
        {
            // Unlike a null-returning lookup, this throws if the object is missing.
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        private static int Character(PlayerType type)
        {
            // ID of the character DataManager holds for that side.
            return DataManager.Instance.GetCharacterData(type).ID;
        }

        [Fact]
        public void SinglesPickBySwipeAndByTapRefusingLockedOnes()
        {
            // The swipe after tapping box 6 leaves the player on character 10. On the opponent
            // side, tapping box 1 after box 30 keeps 30, so box 1 was refused.
            Open(GameType.SINGLE);
            Pick("SelectCharacter1/SlideArea", "PlayerSelection/Grid/6_Half(Clone)");
            Driver.Drag("SelectCharacter1/SlideArea", -200f, 0f);
            Pick("SelectCharacter2/SlideArea", "OpponentSelection/Grid/30_Half(Clone)", "OpponentSelection/Grid/1_Half(Clone)");
            Assert.Equal("Germany", GameObject.Find("Selection/player1Country").GetComponent<Text>().text);
            StartMatch("InGameScene");
            Assert.Equal(10, Character(PlayerType.PLAYER));
            Assert.Equal(30, Character(PlayerType.AI));
        }

        [Fact]
        public void DoublesPickACountryPairForEachSide()
        {
            Open(GameType.DOUBLE);
            // Only the opponent pair is tapped. Next then Back visits the JS+ step and returns
            // before the player side is swiped. The player pair is expected as 29 and 30 and the
            // AI pair as 25 and 26.
            Pick("SelectCharacter2/SlideArea", "OpponentSelection/Grid/1_Half(Clone)", "OpponentSelection/Grid/3_Half(Clone)");
            Driver.Click("Selection/nextButton");
            Driver.Wait(2f);
            Driver.Click("Selection/backButton");
            Driver.Wait(2f);
            Driver.Drag("SelectCharacter1/SlideArea", -200f, 0f);
            Assert.Equal("Miller/Brooks", GameObject.Find("Selection/player1Name").GetComponent<Text>().text);
            StartMatch("InGameDoubleScene");
            Assert.Equal(new[] { 29, 30, 25, 26 },
                new[] { Character(PlayerType.PLAYER), Character(PlayerType.COPLAYER), Character(PlayerType.AI), Character(PlayerType.COAI) });
        }

        [Fact]
        public void StadiumPickBySwipeAndByTapRefusingLockedOnes()
        {
            Open(GameType.SINGLE);
            Driver.Drag("SelectStadium/SlideArea", -200f, 0f);
            Assert.Equal("Germany", GameObject.Find("Selection/stadiumCountry").GetComponent<Text>().text);
            // Tapping box 9 after box 4 leaves StadiumID at 4, so box 9 was refused.
            Pick("SelectStadium/SlideArea", "StadiumSelection/Grid/4_stadiumBox(Clone)", "StadiumSelection/Grid/9_stadiumBox(Clone)");
            StartMatch("InGameScene");
            Assert.Equal(4, DataManager.Instance.StadiumID);
        }

        [Fact]
        public void WinningScoreSwitchesBetween21And11()
        {
            Open(GameType.SINGLE);
            // The default is 21, as the theory below checks, and one press of pointsNext gives 11.
            Driver.Click("Selection/pointsNext");
            Assert.Equal("11 Points", GameObject.Find("Selection/points").GetComponent<Text>().text);
            StartMatch("InGameScene");
            Assert.Equal(11, DataManager.Instance.GetCurrentWinningScore());
        }

        [Theory]
        [InlineData(GameType.SINGLE, "InGameScene")]
        [InlineData(GameType.DOUBLE, "InGameDoubleScene")]
        public void StartLoadsTheMatchOfTheGameTypeWithTheShownChoices(GameType type, string matchScene)
        {
            Open(type);
            string stadium = GameObject.Find("Selection/stadiumName").GetComponent<Text>().text;
            StartMatch(matchScene);
            Assert.Equal(type, DataManager.Instance.GetCurrentGameType());
            Assert.Equal(GameMode.EXHIBITION, DataManager.Instance.GetCurrentGameMode());
            Assert.Equal(21, DataManager.Instance.GetCurrentWinningScore());
            // The stadium name shown before starting must equal the localized text for the chosen
            // stadium's country plus "_Stadium".
            Assert.Equal(stadium, LanguageManager.Instance.GetText(DataManager.Instance.GetCurrentSelectedStadium().StadiumCountry + "_Stadium"));
        }

        [Fact]
        public void TheJsPlusStepSellsChargesForCoinsThatTheMatchStartsWith()
        {
            Open(GameType.SINGLE);
            Driver.Click("Selection/nextButton");
            Driver.Wait(2f);
            Assert.Equal("Select Supershot & Energy", Text("Selection/titleText"));
            // Each purchase takes four clicks: a count, Buy, confirm, then dismiss the alert.
            // Coins are expected to drop by 300 and 500 from 15000, and the bought counts then
            // show in the match HUD.
            foreach ((string kind, int count) in new[] { ("Supershot", 2), ("Energy", 3) })
            {
                Driver.Click("JSPlus/" + kind + "Btn" + count);
                Driver.Click("JSPlus/" + kind + "BuyBtn");
                Driver.Click("ConfirmationMessage(Clone)/btn_1");
                Driver.Wait(1f);
                Driver.Click("AlertMessage(Clone)/btn_1");
            }
            Assert.Equal(15000 - 300 - 500, PlayerDataManager.Instance.JSCoin);
            // Here Next starts the match at once, so the test runs into the match scene rather
            // than using StartMatch.
            Driver.Click("Selection/nextButton");
            RunUntilLoaded("InGameScene");
            Driver.Wait(1f);
            Assert.Equal("2", Text("InGameUi/Supershot/ImgSs/TxtSupershotCount"));
            Assert.Equal("3", Text("InGameUi/Energy/ImgE/TxtEnergyCount"));
        }

        [Fact]
        public void BackRevertsAnOpenGridsPickThenReturnsToTheMenu()
        {
            Open(GameType.SINGLE);
            Text name = GameObject.Find("Selection/player1Name").GetComponent<Text>();
            string shown = name.text;
            Driver.Click("SelectCharacter1/SlideArea");
            Driver.Wait(1.2f);
            // Box 26 or 25 is chosen so that the tap always changes the shown name.
            Driver.Click("PlayerSelection/Grid/" + (shown == "Pablo Ruiz" ? 26 : 25) + "_Half(Clone)");
            Assert.NotEqual(shown, name.text);
            // The first Back undoes the open grid's pick and closes it; the second leaves for the
            // main menu.
            Driver.Click("Selection/backButton");
            Driver.Wait(1.2f);
            Assert.Equal(shown, name.text);
            Assert.Null(GameObject.Find("PlayerSelection"));

            Driver.Click("Selection/backButton");
            RunUntilLoaded("MainMenu");
        }

        [Fact]
        public void WithoutAGameTypeTheScreenAsksForIt()
        {
            // With TUTORIAL the screen opens with no double controllers. Its Double button adds
            // two of them and leads to a doubles match.
            Open(GameType.TUTORIAL);
            Assert.Empty(GameObject.Find("Selection").GetComponentsInChildren<DoubleCharacterSelectionController>());
            Driver.Gui("Double");
            Driver.Wait(1f);
            Assert.Equal(2, GameObject.Find("Selection").GetComponentsInChildren<DoubleCharacterSelectionController>().Length);
            StartMatch("InGameDoubleScene");
            Assert.Equal(GameType.DOUBLE, DataManager.Instance.GetCurrentGameType());
        }
    }
}
