/*
 * Drives the main menu scene and the scenes it opens, checking page moves, popups, settings, tips,
 * music and the scenes loaded. ToHome gets each test to the Home page from the start page. It can
 * mark every tip as seen by writing one value into each property of TipBoxData through reflection.
 * ForgetLoadedSettings clears the static settings cache the same way, so saved preferences are
 * read again. Restart checks call Driver.Setup on the same data path and then look at what came
 * back from storage.
 */
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class MenuTests : GameTest
    {
        // Opens the menu on its start page and taps through to Home; tips marked seen unless asked,
        // the day's achievements popup already seen (its prefab is the achievements' part).
        private void ToHome(int? tipsSeen = 1)
        {
            // Turning this flag off keeps the daily achievements popup from opening over the menu.
            PlayerDataManager.Instance.loadFirstTimeDailyAchievement = false;
            // Every property of TipBoxData gets the same int value, 1 for seen or 0 for unseen. A
            // property of another type would make SetValue throw. A null argument skips this step,
            // so whatever was loaded stays.
            if (tipsSeen != null) foreach (PropertyInfo p in typeof(TipBoxData).GetProperties()) p.SetValue(TipBoxData.Instance, tipsSeen);
            CurrencySystemController.Instance.CurrencySystemManager(); // as the splash does
            Driver.Frames(1);
            // The one frame after the currency setup runs before MainMenu loads. The waits that
            // follow let the start page and then Home finish animating in.
            Engine.LoadScene("MainMenu");
            Driver.Wait(1f);
            Driver.Click("StartPage/BtnStart");
            Driver.Wait(2f);
        }

        // As a new run: the settings are read again from the saved prefs.
        private static void ForgetLoadedSettings() =>
            typeof(SettingController).GetField("settingList", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

        private static UIController Ui => GameObject.Find("UIController").GetComponent<UIController>();

        private static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        private static AudioSource Channel(ChannelType type) => AudioManager.audioController.GetSource(type);

        [Fact]
        public void TabsAndSwipeMoveThePagesAndTheGlow()
        {
            ToHome();
            Transform glow = GameObject.Find("MenuBar/GlowingBar").transform;
            Assert.True(Ui.CheckIsActive("HomeMenuIn"));
            // The glow bar sits under the current tab: -400 for Home, 0 for Play and 400 for
            // Settings, compared to one decimal place.
            Assert.Equal(-400f, glow.localPosition.x, 1);

            Driver.Click("MenuBar/BtnPlay");
            Driver.Wait(2f);
            Assert.True(Ui.CheckIsActive("PlayMenuIn"));
            Assert.False(Ui.CheckIsActive("HomeMenuOut"));
            Assert.Equal(0f, glow.localPosition.x, 1);
            Assert.Equal((Color)new Color32(0xFF, 0xD8, 0x3E, 0xFF), GameObject.Find("TxtPlay").GetComponent<Text>().color);

            Driver.Click("MenuBar/BtnSetting");
            Driver.Wait(2f);
            Assert.True(Ui.CheckIsActive("SettingMenuIn"));
            Assert.Equal(400f, glow.localPosition.x, 1);

            Transform pages = GameObject.Find("MainMenuPages").transform;
            // A 700-pixel drag from Home moves one page, to -1280 for Play. A 1500-pixel drag from
            // Play also moves one page, to -2560 for Settings. The glow follows the page.
            Driver.Drag("MainMenuScroll", -700f, 0f);
            Driver.Wait(1f);
            Assert.Equal(-1280f, pages.localPosition.x, 1);
            Assert.Equal(0f, glow.localPosition.x, 1);
            Driver.Drag("MainMenuScroll", -1500f, 0f);
            Driver.Wait(1f);
            Assert.Equal(-2560f, pages.localPosition.x, 1);
            Assert.Equal(400f, glow.localPosition.x, 1);
        }

        [Fact]
        public void AfterASwipeToPlayItsButtonsOpenTheirSubMenu()
        {
            ToHome();
            Driver.Drag("MainMenuScroll", -700f, 0f);
            Driver.Wait(1f);
            Driver.Click("PlayMenu/BtnExhibition");
            Driver.Wait(2f);
            Assert.Null(GameObject.Find("TipBox"));
            Assert.True(Ui.CheckIsActive("ExhibitionSubIn"));
        }

        [Theory]
        [InlineData("PlayMenu/BtnExhibition", "ExhibitionSelection/BtnBigRight", false, "SelectionScene", GameType.SINGLE, GameMode.EXHIBITION)]
        [InlineData("HomeMenu/BtnExhibition", "ExhibitionSelection/BtnBigLeft", false, "SelectionScene", GameType.DOUBLE, GameMode.EXHIBITION)]
        [InlineData("PlayMenu/BtnMultiplayer", "Multiplayer/BtnBigRight", true, "MultiplayerLobbyScene", GameType.SINGLE, GameMode.LAN)]
        [InlineData("PlayMenu/BtnMultiplayer", "Multiplayer/BtnBigLeft", true, "MultiplayerLobbyScene", GameType.SINGLE, GameMode.ONLINE)]
        [InlineData("PlayMenu/BtnMultiplayer", null, false, "LockerRoom", null, null)]
        [InlineData("PlayMenu/BtnTournament", null, false, "LockerRoom", null, null)]
        [InlineData("PlayMenu/BtnTournament", null, true, "Tournament", null, null)]
        [InlineData("PlayMenu/BtnLockerRoom", null, false, "LockerRoom", null, null)]
        [InlineData("PlayMenu/BtnHowToPlay", null, false, "TutorialScene", GameType.TUTORIAL, GameMode.EXHIBITION)]
        [InlineData("HomeMenu/BtnHowToPlay", null, false, "TutorialScene", GameType.TUTORIAL, GameMode.EXHIBITION)]
        [InlineData("HomeMenu/BtnGiffMe", null, false, "GiftMe", null, null)]
        [InlineData("HomeMenu/BtnCredits", null, false, "Credits", null, null)]
        public void PlayChoicesSaveTheGameAndLoadTheirScene(string button, string choice, bool lockerRoomVisited, string scene, GameType? type, GameMode? mode)
        {
            ToHome();
            // Marking the locker room as visited unlocks Multiplayer and Tournament. Without it,
            // those buttons send the player to LockerRoom, as the rows with false show.
            if (lockerRoomVisited) SceneManager.GetInstance().SetSceneCount("LockerRoom");
            // Buttons on the Play page need that tab opened first. Home page buttons are already
            // on screen.
            if (button.StartsWith("PlayMenu"))
            {
                Driver.Click("MenuBar/BtnPlay");
                Driver.Wait(2f);
            }
            Driver.Click(button);
            Driver.Wait(2f);
            if (choice != null)
            {
                Driver.Click(choice);
                Driver.Wait(1f);
            }
            // Every choice goes through LoadingScene first. Its next level must be the expected
            // scene before that scene itself loads.
            RunUntilLoaded("LoadingScene", 3f);
            Assert.Equal(scene, SceneManager.GetInstance().GetNextLevel());
            RunUntilLoaded(scene);
            // The game type and mode are checked only for rows that give them, which are the
            // choices that start a game or the tutorial.
            if (type != null) Assert.Equal(type, DataManager.Instance.GetCurrentGameType());
            if (mode != null) Assert.Equal(mode, DataManager.Instance.GetCurrentGameMode());
        }

        [Fact]
        public void HomeTipOfTheDayAndPremiumShopOpenTheirPopups()
        {
            ToHome();
            Driver.Click("HomeMenu/BtnTips");
            Driver.Wait(1f);
            Assert.Equal("Tip of the day", Text("TipBox/Box/TipHeaderText"));
            // The tip shown must be one of the localized texts tip_1 to tip_19.
            Assert.Contains(Text("TipBox/Box/TipContentText"), Enumerable.Range(1, 19).Select(i => LanguageManager.Instance.GetText("tip_" + i)));
            Driver.Click("TipBox/Box/BtnOK");
            Driver.Wait(1f);
            Assert.Null(GameObject.Find("TipBox"));

            Driver.Click("HomeMenu/BtnMulti");
            Assert.Equal("Contacting the store...", Text("DialogPopUpBox/Text"));
        }

        [Fact]
        public void EscapeAsksBeforeQuittingNoStaysYesQuits()
        {
            ToHome();
            Driver.Key(KeyCode.Escape);
            Assert.Equal("Do you want to quit JumpSmash?", Text("ConfirmationPopUpBox/Text"));
            // btn_2 is No: the box closes and no quit is asked for. btn_1 is Yes and asks the
            // engine to quit.
            Driver.Click("ConfirmationMessage(Clone)/btn_2");
            Assert.Null(GameObject.Find("ConfirmationMessage(Clone)"));
            Assert.False(Engine.QuitRequested);

            Driver.Key(KeyCode.Escape);
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void SettingArrowsChangeSaveAndApplyTheValuesWhichSurviveARestart()
        {
            // Clearing the cache first makes the settings start from saved preferences and not
            // from another test's values.
            ForgetLoadedSettings();
            ToHome();
            Driver.Click("MenuBar/BtnSetting");
            Driver.Wait(2f);
            Driver.Click("SettingItems/Music/ArrowRight");
            Driver.Click("SettingItems/Ball Speed/ArrowRight");
            Driver.Click("SettingItems/Assist/ArrowLeft");
            Driver.Click("SettingItems/Tap Control/ArrowRight");
            Assert.Equal("4", Text("SettingItems/Music/Value"));
            Assert.Equal("Fast", Text("SettingItems/Ball Speed/Value"));
            // Ball Speed moves to its top value, Fast or 2, so its right arrow is disabled.
            Assert.False(GameObject.Find("SettingItems/Ball Speed/ArrowRight").GetComponent<Button>().interactable);
            Assert.Equal(0.8f, Channel(ChannelType.BACKGROUND).volume, 3);
            Assert.Equal(0.8f, Channel(ChannelType.MUSICPLAYER).volume, 3);
            Assert.Equal(0.6f, Channel(ChannelType.UI).volume, 3);
            Assert.Equal(2, SettingManager.Instance.GetSettingValue(SETTING_TYPE.BALL_SPEED));
            Assert.Equal(0, SettingManager.Instance.GetSettingValue(SETTING_TYPE.ASSIST));
            Assert.Equal(1, SettingManager.Instance.GetSettingValue(SETTING_TYPE.TAPCONTROL));
            // The change is already saved in the SettingPrefs string, as VOL_BGM,4| among its
            // entries.
            Assert.Contains("VOL_BGM,4|", PlayerPrefs.GetString("SettingPrefs"));

            // The cache is cleared again before the restart, so the shown values and the volume
            // must come from the saved preferences.
            ForgetLoadedSettings();
            Driver.Setup(DataPath);
            Engine.LoadScene("MainMenu");
            Driver.Frames(2);
            Assert.Equal("4", Text("SettingItems/Music/Value"));
            Assert.Equal("Off", Text("SettingItems/Assist/Value"));
            Assert.Equal(0.8f, Channel(ChannelType.BACKGROUND).volume, 3);
        }

        [Fact]
        public void CreditsPlayTheirMusicHoldingSpeedsTheScrollAndQuitReturnsToTheMenu()
        {
            ToHome();
            Driver.Click("HomeMenu/BtnCredits");
            RunUntilLoaded("Credits");
            Driver.Frames(2);
            Assert.Equal("JumpSmash", Text("TxtGameTitle"));
            Assert.True(Channel(ChannelType.BACKGROUND).isPlaying);
            Assert.Equal("CreditBgm", Channel(ChannelType.BACKGROUND).clip.name);
            // The credits use their own track on the background channel, and the menu playlist
            // channel stops.
            Assert.False(Channel(ChannelType.MUSICPLAYER).isPlaying);

            AnimationState scroll = GameObject.Find("CreditScrolling").GetComponent<Animation>()["CreditScrolling"];
            EventTrigger touch = GameObject.Find("TouchArea").GetComponent<EventTrigger>();
            float before = scroll.time;
            // Holding the touch area makes the scroll run at three times speed, so one second
            // moves the animation 3 seconds on. Releasing sets the speed back to 1.
            touch.OnPointerDown(new PointerEventData());
            Driver.Wait(1f);
            Assert.Equal(3f, scroll.speed);
            Assert.Equal(before + 3f, scroll.time, 1);
            touch.OnPointerUp(new PointerEventData());
            Assert.Equal(1f, scroll.speed);

            Driver.Click("BtnQuit");
            // Quitting stops the credits music at once. The menu playlist plays again once
            // MainMenu has loaded.
            Assert.False(Channel(ChannelType.BACKGROUND).isPlaying);
            RunUntilLoaded("MainMenu");
            Driver.Wait(2f);
            Assert.True(Object.FindObjectOfType<MainMenuManager>() != null);
            Assert.True(Channel(ChannelType.MUSICPLAYER).isPlaying);
        }

        [Fact]
        public void ATipShowsOnceOnEachScreenAndNotAgainAfterARestart()
        {
            // With every tip unseen, Home shows the welcome tip and the Play page shows its own.
            // Going back to Home shows nothing more, because its tip has been seen.
            ToHome(0);
            Assert.Equal("Welcome to JumpSmash!", Text("TipBox/Box/TipHeaderText"));
            Driver.Click("TipBox/Box/BtnOK");
            Driver.Wait(1f);
            Assert.Null(GameObject.Find("TipBox"));
            Driver.Click("MenuBar/BtnPlay");
            Driver.Wait(2f);
            Assert.Equal("Play", Text("TipBox/Box/TipHeaderText"));
            Driver.Click("TipBox/Box/BtnOK");
            Driver.Wait(1f);
            Driver.Click("MenuBar/BtnHome");
            Driver.Wait(2f);
            Assert.Null(GameObject.Find("TipBox"));

            // Setting every property back to 0 in memory before the restart means only the saved
            // data can hold the seen flags. ToHome(null) leaves those loaded values as they are.
            foreach (PropertyInfo p in typeof(TipBoxData).GetProperties()) p.SetValue(TipBoxData.Instance, 0);
            Driver.Setup(DataPath);
            ToHome(null);
            Assert.Equal(1, TipBoxData.Instance.HomeMenu);
            Assert.Null(GameObject.Find("TipBox"));
        }

        [Fact]
        public void MenuPlaylistPlaysWithItsOverlayKeepsOnAskedAndStopsForTheCredits()
        {
            ToHome();
            Driver.Wait(2f);
            AudioData playlist = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData");
            AudioSource music = Channel(ChannelType.MUSICPLAYER);
            Assert.True(music.isPlaying);
            // The playing clip is looked up in the background playlist, and the overlay must show
            // that track's name and author.
            AudioDatabase track = playlist.audioDatabase.Find(t => t.audioClip == music.clip);
            Assert.Equal(track.name, Text("MusicPlayer/SongName"));
            Assert.Equal(track.authorName, Text("MusicPlayer/SingerName"));

            // The music keeps playing through the load awaited as SelectionScene. It stops for
            // Credits, and the music player overlay goes away.
            SceneManager.GetInstance().LoadLevel(5, false);
            RunUntilLoaded("SelectionScene");
            Assert.True(music.isPlaying);
            SceneManager.GetInstance().LoadLevel(14);
            RunUntilLoaded("Credits");
            Assert.False(music.isPlaying);
            Assert.Null(GameObject.Find("MusicPlayer"));
        }

        [Fact]
        public void TabClicksDuringATransitionOrOnTheOpenPageAreIgnored()
        {
            ToHome();
            Driver.Click("MenuBar/BtnPlay");
            // The second click arrives while the Play transition is still running and is ignored.
            // The later click on Play, already open, changes nothing either.
            Driver.Click("MenuBar/BtnSetting");
            Driver.Wait(2f);
            Assert.True(Ui.CheckIsActive("PlayMenuIn"));
            Assert.False(Ui.CheckIsActive("SettingMenuIn"));
            Driver.Click("MenuBar/BtnPlay");
            Driver.Wait(2f);
            Assert.True(Ui.CheckIsActive("PlayMenuIn"));
            Assert.Equal(0f, GameObject.Find("MenuBar/GlowingBar").transform.localPosition.x, 1);
        }

        [Fact]
        public void BackFromAGameSceneReopensItsSubMenuAndBackThereLeadsToThePlayPage()
        {
            ToHome();
            Driver.Click("MenuBar/BtnPlay");
            Driver.Wait(2f);
            Driver.Click("PlayMenu/BtnExhibition");
            Driver.Wait(2f);
            Driver.Click("ExhibitionSelection/BtnBigLeft");
            RunUntilLoaded("SelectionScene");
            // Going back from the game scene to MainMenu reopens the exhibition sub menu where it
            // was left, not the Play page.
            SceneManager.GetInstance().LoadLevel(0);
            RunUntilLoaded("MainMenu");
            Driver.Wait(3f);
            Assert.True(Ui.CheckIsActive("ExhibitionSubIn"));
            Assert.False(Ui.CheckIsActive("PlayMenuIn"));

            // Back from that sub menu goes to the Play page, with the glow under the Play tab.
            Driver.Click("ExhibitionSelection/TitleBanner/BtnBack");
            Driver.Wait(3f);
            Assert.False(Ui.CheckIsActive("ExhibitionSubOut"));
            Assert.True(Ui.CheckIsActive("PlayMenuIn"));
            Assert.Equal(0f, GameObject.Find("MenuBar/GlowingBar").transform.localPosition.x, 1);
        }
    }
}
