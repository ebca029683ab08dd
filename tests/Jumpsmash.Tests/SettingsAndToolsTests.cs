/*
 * Checks the pause menu's audio settings in a running match, and what the TestStadium, TestTime
 * and DelegateScript scenes print and leave behind. Printed swaps Console.Out for a StringWriter
 * while a scene loads, runs two frames and an optional action. A finally block restores the
 * console even if one of these throws. The scene tests then assert on the captured text and on the
 * scene's objects.
 */
using System;
using System.IO;
using Achievement.DailyAchievements;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class SettingsAndToolsTests : GameTest
    {
        private static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Volume of the AudioSource the audio controller keeps for that channel.
        /// </summary>
        private static float Volume(ChannelType type) => AudioManager.audioController.GetSource(type).volume;

        // What the scene's scripts print while it loads and runs a few frames.
        private static string Printed(string scene, Action then = null)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Engine.LoadScene(scene);
                Driver.Frames(2);
                if (then != null) then();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        // In the paused match each volume goes down to 0 and back up to 3 (and effects up to 5):
        // the label and the setting's channels follow (volume = value x 0.2), stopping at 0 and 5.
        // (The crowd's background channel is left out: the serve fades it, paused or not.)
        [Fact]
        public void PauseMenuVolumeArrowsChangeTheChannelsAndTheirLabels()
        {
            // Daily achievements are set up and both sides chosen before the match scene loads.
            DailyAchievementManager.Instance.InitDailyAchievement();
            DataManager data = DataManager.Instance;
            data.OnSaveSelectedGameType(GameType.SINGLE);
            data.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = 1, playerType = PlayerType.PLAYER });
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = 2, playerType = PlayerType.AI });
            Engine.LoadScene("InGameScene");
            // Steps up to 2400 frames until the info button exists and has scaled to at least
            // 0.99, so the click lands on a fully shown button.
            for (int i = 0; i < 2400 && (GameObject.Find("InformationBoard/InfoButton") == null || GameObject.Find("InformationBoard/InfoButton").transform.localScale.x < 0.99f); i++) Engine.Step();
            Driver.Click("InformationBoard/InfoButton");
            Driver.Wait(4f);
            Driver.Key(KeyCode.P);
            Driver.Frames(1);
            Assert.Equal("Settings", Text("Setting/SettingTitle/TxtGeneralSetting"));
            Assert.Equal("Audience", Text("Setting/Setting_Audience/Title"));
            (string row, ChannelType[] channels)[] rows =
            {
                ("Setting_Music", new[] { ChannelType.MUSICPLAYER, ChannelType.BACKGROUND }),
                ("Setting_Effect", new[] { ChannelType.EFFECTS1, ChannelType.EFFECTS2, ChannelType.EFFECTS3, ChannelType.UI }),
                ("Setting_Audience", new[] { ChannelType.ENVIRONMENT_1, ChannelType.ENVIRONMENT_2, ChannelType.ENVIRONMENT_SUPERSHOT }),
            };
            foreach ((string row, ChannelType[] channels) in rows)
            {
                // Six left presses reach 0 from any start in 0..5, then three right presses give
                // 3, so each channel is checked at 0 and at 0.6.
                foreach ((string arrow, int times, string label) in new[] { ("ArrowLeft", 6, "0"), ("ArrowRight", 3, "3") })
                {
                    for (int i = 0; i < times; i++) Driver.Click("Setting/" + row + "/" + arrow);
                    Assert.Equal(label, Text("Setting/" + row + "/Toggle"));
                    foreach (ChannelType channel in channels) Assert.Equal(int.Parse(label) * 0.2f, Volume(channel), 3);
                }
            }
            // Four more presses from 3 stop at 5, putting UI at 1.0 while music keeps its 0.6. The
            // two left presses after that store 3 for VOL_SFX.
            for (int i = 0; i < 4; i++) Driver.Click("Setting/Setting_Effect/ArrowRight");
            Assert.Equal("5", Text("Setting/Setting_Effect/Toggle"));
            Assert.Equal(1f, Volume(ChannelType.UI), 3);
            Assert.Equal(0.6f, Volume(ChannelType.MUSICPLAYER), 3);
            Driver.Click("Setting/Setting_Effect/ArrowLeft");
            Driver.Click("Setting/Setting_Effect/ArrowLeft");
            Assert.Equal(3, SettingManager.Instance.GetSettingValue(SETTING_TYPE.VOL_SFX));
        }

        // TestStadium: its OnGUI buttons show one stadium set (which turns slowly) and load its
        // lightmaps; Swap Camera switches between its two cameras.
        [Fact]
        public void TestStadiumButtonsSwitchTheStadiumItsLightmapsAndTheCamera()
        {
            string printed = Printed("TestStadium", () =>
            {
                Driver.Gui("Stadium_America");
                Driver.Wait(1f);
            });
            // America's set has turned to 10 degrees after a one-second wait, while China's reads
            // 0 right after the switch.
            Assert.Contains("LightmapLoader: lightmap_america / lightprobes_america", printed);
            Assert.Equal("lightprobes_america", LightmapSettings.lightProbes.name);
            Assert.NotNull(GameObject.Find("Stadium_America"));
            Assert.Null(GameObject.Find("Stadium_Malaysia"));
            Assert.Equal(10f, GameObject.Find("Stadium_America").transform.eulerAngles.y, 0);
            Assert.NotNull(GameObject.Find("Camera_1"));
            Assert.Null(GameObject.Find("Camera_2"));
            Driver.Gui("Swap Camera");
            Assert.Null(GameObject.Find("Camera_1"));
            Assert.NotNull(GameObject.Find("Camera_2"));
            Driver.Gui("Stadium_China");
            Assert.Equal(0f, GameObject.Find("Stadium_China").transform.eulerAngles.y, 0);
            Assert.Null(GameObject.Find("Stadium_America"));
        }

        [Fact]
        public void TestTimeAndDelegateScriptPrintWhatTheyCompute()
        {
            // TestTime's values depend on the clock, so only its labels are checked.
            string time = Printed("TestTime");
            Assert.Contains("Date Now : ", time);
            Assert.Contains("Day7 : ", time);
            Assert.Contains("Compared Day with Now : ", time);
            Assert.Contains("Is Valid Date : ", time);
            // DelegateScript must print exactly these two lines and nothing more.
            Assert.Equal("Print Num: 200" + Environment.NewLine + "Double Num: 100" + Environment.NewLine, Printed("DelegateScript"));
        }
    }
}
