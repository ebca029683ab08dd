/*
 * Exercises the locker room scene, whose entry depends on the visit count SceneManager keeps for
 * it: CustoMe on the first visit, a cinematic on the second, the camera walking in through the
 * door after that. Tests write that count directly before loading so each entry can be reached
 * alone, then cover the CustoMe editor, the stat tabs, training, the game shop and leaving the
 * room. Enter, Open and Yes wait fixed game times for camera moves and box animations before the
 * next click. Results are read back from PlayerDataManager, and some tests quit and set up again
 * on the same data folder to show that changes last into the next run.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class LockerRoomTests : GameTest
    {
        /// <summary>
        /// The camera position the main panel settles at on later visits.
        /// </summary>
        private static readonly Vector3 DefaultCam = new Vector3(-2.117321f, 2.132584f, 4.026587f);

        // Loads the locker room after the given number of earlier visits and waits until it is ready:
        // CustoMe on the first visit, the main panel once the camera has walked in on later ones.
        private static void Enter(int visitsBefore)
        {
            // Writes the stored count instead of visiting the scene that many times; the load
            // itself adds one more visit, as the walk-in test shows 2 becoming 3.
            SceneManager.GetInstance().GetAllSceneCount()["LockerRoom"] = visitsBefore;
            Engine.LoadScene("LockerRoom");
            // Two seconds are enough for CustoMe; later visits wait five for the camera walk-in to
            // end.
            Driver.Wait(visitsBefore == 0 ? 2f : 5f);
        }

        private static bool Shown(string panel)
        {
            // Reads a panel's active state from the scene's UIController.
            return GameObject.Find("UIController").GetComponent<UIController>().CheckIsActive(panel);
        }

        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        private static CharacterData Player
        {
            get { return PlayerDataManager.Instance.characterData; }
        }

        // Opens a main-panel menu (CustoMe, OverallStat, Training, GameShop) once the camera is there.
        private static void Open(string menu)
        {
            // Button names are the menu name plus Btn; 2.5 s lets the camera reach the menu.
            Driver.Click("MainPanel/" + menu + "Btn");
            Driver.Wait(2.5f);
        }

        private static void Yes()
        {
            // btn_1 is the confirmation's yes; one second lets the box close.
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Driver.Wait(1f);
        }

        [Fact]
        public void FirstVisitFromTheMenuGoesStraightToCustoMe()
        {
            StartToMenu();
            // Level id 8 loads as LockerRoom; a new data folder has no earlier visits, so this is
            // the first.
            SceneManager.GetInstance().LoadLevel(8, false);
            RunUntilLoaded("LockerRoom");
            Driver.Wait(2f);

            Assert.True(Shown("Customization"));
            Assert.False(Shown("MainPanel"));
            Assert.Equal("CustoMe", Text("Header/title_Scene_txt"));
            Assert.NotNull(GameObject.Find("Header/title_OK_btn"));
            // On the first visit only OK is offered, with no back button out of CustoMe.
            Assert.Null(GameObject.Find("Header/title_back_btn"));
            Assert.NotNull(GameObject.Find("Character_Player/Player_Medium"));
            Assert.Equal(new Vector3(0.4973994f, 1.787106f, 2.816527f), GameObject.Find("LockerCamera").transform.position);
            Assert.Equal("Malaysia", Text("Customization_Panel/selectedName"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SecondVisitPlaysTheCinematicUntilATapOrItsEnd(bool tap)
        {
            // A count of 1 makes this the second visit, where the cinematic takes the place of
            // LockerCamera.
            SceneManager.GetInstance().GetAllSceneCount()["LockerRoom"] = 1;
            Engine.LoadScene("LockerRoom");
            Driver.Wait(1f);
            Assert.NotNull(GameObject.Find("Cinematic"));
            Assert.Null(GameObject.Find("LockerCamera"));

            // A tap cuts the cinematic short, otherwise it runs out; either way the same state
            // follows 1.5 s later.
            if (tap) Driver.Tap(640f, 360f);
            else Driver.Wait(7.5f);
            Driver.Wait(1.5f);
            Assert.Null(GameObject.Find("Cinematic"));
            Assert.Equal(DefaultCam, GameObject.Find("LockerCamera").transform.position);
            Assert.True(Shown("MainPanel"));
            Assert.True(Shown("Header"));
        }

        [Fact]
        public void LaterVisitsWalkTheCameraInThroughTheDoor()
        {
            SceneManager.GetInstance().GetAllSceneCount()["LockerRoom"] = 2;
            Engine.LoadScene("LockerRoom");
            Driver.Wait(2f);
            Transform cam = GameObject.Find("LockerCamera").transform;
            // Two seconds in, the door is still open at 120°, the camera is still between
            // DefaultCam's z + 0.1 and 7.9 and the main panel is hidden.
            Assert.Equal(120f, GameObject.Find("door_1").transform.eulerAngles.y, 2);
            Assert.InRange(cam.position.z, DefaultCam.z + 0.1f, 7.9f);
            Assert.False(Shown("MainPanel"));

            // Three seconds more (five in all, as Enter waits) bring the camera home, close the
            // door and show the main panel.
            Driver.Wait(3f);
            Assert.Equal(DefaultCam, cam.position);
            Assert.Equal(0f, GameObject.Find("door_1").transform.eulerAngles.y, 2);
            Assert.True(Shown("MainPanel"));
            Assert.Equal(3, SceneManager.GetInstance().GetSceneCount("LockerRoom"));
        }

        [Fact]
        public void CustoMeChangesAreSavedAndThereAfterARestart()
        {
            Enter(0);
            // Right steps the country from Malaysia to Russia; each part button then picks which
            // part Left, Right and the colour swatches change.
            Driver.Click("Customization_Panel/RightBtn");
            Assert.Equal("Russia", Text("Customization_Panel/selectedName"));
            Driver.Click("Customization_Panel/HairBtn");
            Driver.Click("Customization_Panel/RightBtn");
            Driver.Click("Customization_Panel/Color2");
            Driver.Click("Customization_Panel/HeadBtn");
            Driver.Click("Customization_Panel/LeftBtn");
            Driver.Click("Customization_Panel/Color3");
            Driver.Click("Customization_Panel/BodyBtn");
            Driver.Click("Customization_Panel/RightBtn");
            // Stepping the body right from Medium gives Large and removes the Medium model.
            Assert.Equal("Large", Text("Customization_Panel/selectedName"));
            Assert.Null(GameObject.Find("Player_Medium"));
            // The chosen swatches show in the materials of the Large model's hair and hand meshes.
            Assert.Equal((Color)new Color32(255, 0, 0, 255), GameObject.Find("Player_Large/geo_G/mesh_G/body_G/hair_G/hair_2").GetComponent<Renderer>().material.color);
            Assert.Equal((Color)new Color32(200, 149, 115, 255), GameObject.Find("Player_Large/geo_G/mesh_G/body_G/hand_G/L_hand_1").GetComponent<Renderer>().material.color);

            // Quitting and setting up on the same DataPath is a restart, so these values must have
            // been saved.
            Engine.Quit();
            Driver.Setup(DataPath);
            Assert.Equal(Country.RUSSIA, Player.Country);
            // In order: hair, hair colour, head, body colour and body size.
            Assert.Equal(new[] { 2, 2, 4, 3, 3 }, new[] { Player.Hair, Player.HairColor, Player.Head, Player.BodyColor, Player.BodySize });
        }

        [Fact]
        public void RandomizeSavesTheLookItShows()
        {
            Enter(0);
            Driver.Click("Customization_Panel/RandomizeBtn");
            // BodySize counts from 1, so BodySize − 1 indexes Slim, Medium, Large; the shown hair
            // and head models must match the saved ones.
            Assert.NotNull(GameObject.Find("Character_Player/" + new[] { "Player_Slim", "Player_Medium", "Player_Large" }[Player.BodySize - 1]));
            Assert.NotNull(GameObject.Find("hair_G/hair_" + Player.Hair));
            Assert.NotNull(GameObject.Find("head_G/head_" + Player.Head));
            // Randomize leaves the country as it was.
            Assert.Equal(Country.MALAYSIA, Player.Country);
        }

        [Fact]
        public void NameIsSavedAndAnEmptyNameIsRefusedAndKeepsTheEditorOpen()
        {
            // Opened from the main panel, CustoMe has a back button.
            Enter(2);
            Open("CustoMe");
            Driver.Type("Customization_Panel/inputNameField", "Ace");
            Driver.Click("Customization_Panel/editBtn");
            Driver.Wait(0.5f);
            Assert.Equal("Your player has been saved.", Text("AlertMessage(Clone)/AlertPopUpBox/Text"));
            Assert.Equal("Ace", Player.FullName);
            Driver.Click("AlertMessage(Clone)/btn_1");

            // Emptying the field shows the validation mark; saving is then refused and the saved
            // name stays Ace.
            Driver.Type("Customization_Panel/inputNameField", "");
            Assert.NotNull(GameObject.Find("Customization_Panel/nameValidation"));
            Driver.Click("Customization_Panel/editBtn");
            Driver.Wait(0.5f);
            Assert.Equal("Please enter your player's name first.", Text("AlertMessage(Clone)/AlertPopUpBox/Text"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            // Back with an empty name keeps CustoMe open instead of returning to the main panel.
            Driver.Click("Header/title_back_btn");
            Driver.Wait(2f);
            Assert.True(Shown("Customization"));
            Assert.False(Shown("MainPanel"));
            Assert.Equal("Ace", Player.FullName);

            // With a valid name typed again, back returns to the main panel.
            Driver.Type("Customization_Panel/inputNameField", "Ace");
            Driver.Click("Header/title_back_btn");
            Driver.Wait(2f);
            Assert.False(Shown("Customization"));
            Assert.True(Shown("MainPanel"));
        }

        [Fact]
        public void DragTurnsTheAvatarAndDoubleTapResetsIt()
        {
            Enter(0);
            Transform avatar = GameObject.Find("Character_Player").transform;
            float start = avatar.eulerAngles.y;
            // A 20 px drag to the right turns the avatar 5° back, a quarter degree per pixel the
            // other way.
            Driver.Drag("Customization_Panel/RotateArea", 20f, 0f);
            Assert.Equal(start - 5f, avatar.eulerAngles.y, 2);
            Driver.Drag("Customization_Panel/RotateArea", -200f, 0f);
            Driver.Wait(0.5f);
            // Wraps the turn since the first drag into −180..180 and takes its size; for example
            // an angle of start + 45 gives |((50 % 360) + 540) % 360 − 180| = 50, inside 30..180.
            Assert.InRange(System.Math.Abs(((avatar.eulerAngles.y - start + 5f) % 360f + 540f) % 360f - 180f), 30f, 180f);
            // Two clicks in a row make the double tap that resets the angle.
            Driver.Click("Customization_Panel/RotateArea");
            Driver.Click("Customization_Panel/RotateArea");
            Assert.Equal(start, avatar.eulerAngles.y, 2);
        }

        [Fact]
        public void OverallStatTabsShowStatsTotalsTournamentRecordAndWinRate()
        {
            // Stat 1 is play time in seconds, 3725 showing as 01:02:05, and stat 2 the smash speed
            // of 320.
            PlayerDataManager.Instance.UpdateGameplayPlayerStatData(1, 3725);
            PlayerDataManager.Instance.UpdateGameplayPlayerStatData(2, 320);
            // Three multiplayer wins and one loss give 4 played and a 75% win rate.
            PlayerDataManager.Instance.UpdateMultiplayerGameplayData(1, 3);
            PlayerDataManager.Instance.UpdateMultiplayerGameplayData(2, 1);
            TournamentDataManager tournament = TournamentDataManager.GetInstance();
            tournament.SetTotalPlayOpen(4);
            tournament.SetTotalWinOpen(3);
            tournament.SetTotalLoseOpen(1);
            tournament.SaveTournamentCount();
            // Rank 2 is shown as 2nd on the tournament tab.
            tournament.SetCurrentRank(2);
            Enter(2);
            Open("OverallStat");

            Assert.Equal("Overall Stat", Text("Header/title_Scene_txt"));
            Assert.Equal("30", Text("os_playerstat_panel/a_offense_value_txt"));
            // An offense of 30 fills the bar to 0.3, the value divided by 100.
            Assert.Equal(0.3f, GameObject.Find("os_playerstat_panel/a_offense_stat_img").GetComponent<Image>().fillAmount, 3);
            Assert.Equal("01:02:05", Text("os_playerstat_panel/os_playtime_txt"));
            Assert.Equal("320", Text("os_playerstat_panel/os_smashspeed_txt"));
            // Only one tab's panel exists at a time; each tab button swaps it.
            Assert.Null(GameObject.Find("os_tournament_panel"));

            Driver.Click("OverallStat/tournament_btn");
            Assert.Null(GameObject.Find("os_playerstat_panel"));
            Assert.Equal("Played\n4", Text("os_tournament_panel/os_open_played_txt"));
            Assert.Equal("Win\n3", Text("os_tournament_panel/os_open_win_txt"));
            Assert.Equal("2nd", Text("os_tournament_panel/os_rank_txt"));
            Assert.NotNull(GameObject.Find("JS15_trophy_4"));
            Assert.Null(GameObject.Find("JS15_trophy_1"));

            Driver.Click("OverallStat/multiplayer_btn");
            Assert.Equal("4", Text("os_multiplayer_panel/os_mp_played_txt"));
            Assert.Equal("3", Text("os_multiplayer_panel/os_mp_win_txt"));
            Assert.Equal("75%", Text("os_multiplayer_panel/os_mp_winrate_txt"));
        }

        [Fact]
        public void TrainingChargesEnergyAndGoldRunsInGameTimeAndFinishNowRaisesTheStat()
        {
            Enter(2);
            Open("Training");
            // Defense training shows a cost of 20; confirming takes gold from 1000 to 980 and
            // energy from 100 to 95.
            Assert.Equal("x20", Text("defense_train_btn/defense_coin_txt"));
            Driver.Click("TrainingBoard/defense_train_btn");
            Yes();
            Assert.Equal(new[] { 980, 95 }, new[] { PlayerDataManager.Instance.JSGold, PlayerDataManager.Instance.Energy });
            Assert.True(Shown("Training Wheel"));
            Assert.Equal("Defense Training", Text("TrainingWheel/indication_header_txt"));
            Driver.Wait(10f);
            // The countdown runs on game time: ten seconds in it reads 00:09:49.
            Assert.Equal("00:09:49", Text("TrainingWheel/indication_sub_txt"));

            // Finishing now costs 15 more gold (980 to 965), no energy, and raises Defense from 30
            // to 31 at once.
            Driver.Click("TrainingWheel/FinishBtn");
            Yes();
            Assert.Equal(965, PlayerDataManager.Instance.JSGold);
            Assert.Equal(95, PlayerDataManager.Instance.Energy);
            Assert.Equal(31, Player.Defense);
            Assert.False(PlayerDataManager.Instance.IsTraining);
            Assert.True(Shown("Training Board"));
            Assert.Equal("31", Text("TrainingBoard/defense_value_txt"));
        }

        [Fact]
        public void TrainingWithTooLittleGoldIsRefusedAndChargesNothing()
        {
            // With 10 gold the training is refused, nothing is taken and the button stays usable.
            PlayerDataManager.Instance.JSGold = 10;
            Enter(2);
            Open("Training");
            Driver.Click("TrainingBoard/offense_train_btn");
            Yes();
            Assert.Equal("You do not have enough JS Gold.", Text("AlertMessage(Clone)/AlertPopUpBox/Text"));
            Assert.Equal(new[] { 10, 100 }, new[] { PlayerDataManager.Instance.JSGold, PlayerDataManager.Instance.Energy });
            Assert.False(PlayerDataManager.Instance.IsTraining);
            Assert.False(Shown("Training Wheel"));
            Assert.True(GameObject.Find("TrainingBoard/offense_train_btn").GetComponent<Button>().interactable);
        }

        [Fact]
        public void OngoingTrainingSurvivesARestartAndEndsInGameTime()
        {
            Enter(2);
            Open("Training");
            Driver.Click("TrainingBoard/accuracy_train_btn");
            Yes();
            // Quitting while training runs leaves it saved as ongoing.
            Engine.Quit();

            // The game was closed for nearly all of the training's ten minutes.
            Driver.Setup(DataPath);
            // Moving the start time 588 s back makes the training nearly over when the room is
            // opened again.
            PlayerDataManager.Instance.TrainingLastStartedTime = System.DateTime.Now.AddSeconds(-588);
            Enter(2);
            Open("Training");
            Assert.True(Shown("Training Wheel"));
            Assert.Equal("Accuracy Training", Text("TrainingWheel/indication_header_txt"));
            Assert.Equal(30, Player.Accuracy);
            // The resumed wheel finishes in game time, raising Accuracy to 31 and clearing the
            // training flag.
            Driver.Wait(5.5f);
            Assert.Equal(31, Player.Accuracy);
            Assert.False(PlayerDataManager.Instance.IsTraining);
        }

        [Fact]
        public void OkAndYesLoadTheTournamentAndBackReturnsToTheMenu()
        {
            Enter(0);
            Driver.Click("Header/title_OK_btn");
            Driver.Wait(0.5f);
            Assert.Equal("Leave the locker room and go to the tournament?", Text("ConfirmationMessage(Clone)/ConfirmationPopUpBox/Text"));
            Yes();
            // Yes sets Tournament as the next level, reached through LoadingScene, so the loads
            // are recorded in that order.
            Assert.Equal("Tournament", SceneManager.GetInstance().GetNextLevel());
            RunUntilLoaded("Tournament", 10f);
            Assert.Equal(new[] { "LockerRoom", "LoadingScene", "Tournament" }, Loaded);

            Enter(2);
            // Back from a later visit returns to the main menu.
            Driver.Click("Header/title_back_btn");
            RunUntilLoaded("MainMenu", 10f);
            Assert.Equal("MainMenu", SceneManager.GetInstance().GetNextLevel());
        }

        [Fact]
        public void GameShopPagesBuyAndEquipUpdateTheStats()
        {
            Enter(2);
            Open("GameShop");
            // Seven racquets, one page each, start on the first.
            Assert.Equal("( 1 / 7 )", Text("GameShop/page_txt"));
            Assert.Equal("Standard Racquet", Text("GameShop/item_txt"));
            Assert.Equal(7, GameObject.Find("ItemList/racquet_rect").transform.childCount);
            // The drag and the button each move one item: the list sits at 150 − 2 × 300 = −450,
            // two item widths of 300 from its start.
            Driver.Drag("GameShop/ItemList", -100f, 0f);
            Driver.Click("GameShop/next_item_btn");
            Driver.Wait(1f);
            Assert.Equal("Power Racquet", Text("GameShop/item_txt"));
            // The offense preview of 33 is the base 30 plus the Power Racquet's +3.
            Assert.Equal("33", Text("GameShop/offense_wheel_value_txt"));
            Assert.Equal(150f - 2 * 300f, GameObject.Find("ItemList/racquet_rect").transform.localPosition.x, 2);

            Driver.Click("GameShop/purchase_btn");
            Driver.Wait(0.5f);
            // 1500 coins take the balance from 15000 to 13500 and add item 102 to the purchases.
            Assert.Equal("Spend 1500 coins to buy Power Racquet?", Text("ConfirmationMessage(Clone)/ConfirmationPopUpBox/Text"));
            Yes();
            Assert.Equal(13500, PlayerDataManager.Instance.JSCoin);
            Assert.Contains(102, PlayerDataManager.Instance.purchasedItemList);
            Driver.Click("AlertMessage(Clone)/btn_1");
            Driver.Click("GameShop/equip_btn");
            Assert.Equal(102, Player.Racquet);
            // The racquet changes offense by +3, defense by −1 and accuracy by 0; the racquet's
            // material is named by its item id.
            Assert.Equal(new[] { 3, -1, 0 }, new[] { Player.AffectedOffense, Player.AffectedDefense, Player.AffectedAccuracy });
            Assert.NotNull(GameObject.Find("GameShop/equipped_btn"));
            Assert.Equal("102", GameObject.Find("Racquet_Player").GetComponent<Renderer>().material.name);

            // Equipping another racquet replaces the first one's stats.
            Driver.Click("GameShop/back_item_btn");
            Driver.Click("GameShop/back_item_btn");
            Driver.Click("GameShop/equip_btn");
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Player.AffectedOffense, Player.AffectedDefense, Player.AffectedAccuracy });
        }

        [Fact]
        public void GameShopRefusesWhatTheGoldCannotPayAndTurnsTheCharacter()
        {
            PlayerDataManager.Instance.JSGold = 40;
            Enter(2);
            Open("GameShop");
            // Five steps from the first item reach the Titanium Racquet, priced in gold.
            for (int i = 0; i < 5; i++) Driver.Click("GameShop/next_item_btn");
            Assert.Equal("Titanium Racquet", Text("GameShop/item_txt"));
            Assert.NotNull(GameObject.Find("purchase_btn/jsGold"));
            Driver.Click("GameShop/purchase_btn");
            Yes();
            Assert.Equal("You do not have enough JS Gold.", Text("AlertMessage(Clone)/AlertPopUpBox/Text"));
            // The refusal takes no gold and does not add item 105.
            Assert.Equal(40, PlayerDataManager.Instance.JSGold);
            Assert.DoesNotContain(105, PlayerDataManager.Instance.purchasedItemList);
            Driver.Click("AlertMessage(Clone)/btn_1");

            Transform character = GameObject.Find("Character_Player").transform;
            // A 20 px drag left turns the character 5° forward at a quarter degree per pixel:
            // 108.5633 + 5 = 113.5633.
            Driver.Drag("GameShop/RotateArea", -20f, 0f);
            Assert.Equal(113.5633f, character.eulerAngles.y, 2);
            Driver.Click("GameShop/RotateArea");
            Driver.Click("GameShop/RotateArea");
            // The double tap brings it back to 108.5633, its angle when the shop opened.
            Assert.Equal(108.5633f, character.eulerAngles.y, 2);
        }
    }
}
