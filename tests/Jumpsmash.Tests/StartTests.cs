/*
 * Checks the boot sequence from StartScene: the splash hands over to LoadingScene, which has the
 * persistent managers, tips text and loading text in place before MainMenu loads. It also checks
 * that the splash's skip button jumps the animation ahead and disables itself.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void SplashThenLoadingScreenHandsOverToTheMenu()
        {
            // A data file where the editor keeps the game data asset still leaves the default data loaded.
            Directory.CreateDirectory("Assets/Resources/Data/Game");
            File.WriteAllText("Assets/Resources/Data/Game/GameData", "");
            Engine.LoadScene("StartScene");
            RunUntilLoaded("LoadingScene", 15f);
            Driver.Frames(1);
            // The data folder is removed once loading has begun, so it cannot affect other tests.
            Directory.Delete("Assets", true);
            Assert.NotNull(Object.FindObjectOfType<DataManager>());
            Assert.NotNull(Object.FindObjectOfType<PlayerDataManager>());
            Assert.NotNull(Object.FindObjectOfType<CurrencySystemManager>());
            Assert.NotNull(Object.FindObjectOfType<TournamentDataManager>());
            Assert.NotNull(Object.FindObjectOfType<AudioManager>());
            Assert.Empty(Engine.Errors);
            Assert.False(string.IsNullOrEmpty(GameObject.Find("TipsText").GetComponent<Text>().text));
            Assert.Equal("Loading...", GameObject.Find("LoadingText").GetComponent<Text>().text);
            Driver.Wait(2.7f);
            // After 2.7 seconds the loading bar's x position is checked to three decimal places.
            Assert.Equal(70.74f, GameObject.Find("LoadingBar").transform.position.x, 3);

            RunUntilLoaded("MainMenu");
            Assert.Equal(new[] { "StartScene", "LoadingScene", "MainMenu" }, Loaded);
            Driver.Wait(3f);
            // Three seconds into the menu, the music player shows a song name line.
            Assert.Contains(Driver.Screen(), line => line.StartsWith("MusicPlayerMain/MusicPlayerUI/MusicPlayer/SongName: "));
        }

        [Fact]
        public void SkipJumpsTheSplashAnimationAndDisablesTheButton()
        {
            Engine.LoadScene("StartScene");
            Driver.Wait(0.5f);
            Button skip = GameObject.Find("SplashScreen/btnSkip").GetComponent<Button>();
            Assert.True(skip.interactable);
            Driver.Click("SplashScreen/btnSkip");
            Assert.False(skip.interactable);
            // Skipping advances the splash animation to at least 1.3 seconds and leaves the button
            // non-interactable.
            Assert.True(GameObject.Find("SplashScreen").GetComponent<Animation>()["SplashScreen"].time >= 1.3f);
        }
    }
}
