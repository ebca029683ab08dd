using System;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class CoreServicesTests : GameTest
    {
        [Fact]
        public void ProfileStartsFromDefaultsAndPersistsToTheNextRun()
        {
            // Nothing has written the profile yet in this data folder, so these are the values a
            // new profile starts with.
            PlayerDataManager player = PlayerDataManager.Instance;
            Assert.Equal(15000, player.JSCoin);
            Assert.Equal(1000, player.JSGold);
            Assert.Equal(100, player.Energy);

            player.JSCoin = 12345;
            player.JSGold = 678;
            player.Energy = 42;

            // Setting up again on the same DataPath stands in for the next run; Instance is read
            // again so the checks see what that run loaded.
            Driver.Setup(DataPath);
            player = PlayerDataManager.Instance;
            Assert.Equal(12345, player.JSCoin);
            Assert.Equal(678, player.JSGold);
            Assert.Equal(42, player.Energy);
        }

        [Fact]
        public void TextLookupGivesTheEnglishTextOrNull()
        {
            Assert.Equal("Loading...", LanguageManager.Instance.GetText("loading"));
            Assert.Equal("Tip of the day", LanguageManager.Instance.GetText("title_tipoftheday"));
            // A key with no entry gives null, not the key itself or an empty string.
            Assert.Null(LanguageManager.Instance.GetText("no_such_key"));
        }

        [Fact]
        public void ConfirmBoxButtonsRunTheirCallbacksAndCloseIt()
        {
            Engine.LoadScene("MainMenu");
            int yes = 0, no = 0;
            AlertMessageController alert = AlertMessageController.Instance;
            // Each callback counts its own press and closes the box through DestroyMessageBox.
            alert.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, "Sure?", "Yes", "No",
                () => { yes++; alert.DestroyMessageBox(); }, () => { no++; alert.DestroyMessageBox(); });
            // One frame lets the new box appear before GameObject.Find looks for its parts.
            Driver.Frames(1);
            Assert.Equal("Sure?", GameObject.Find("ConfirmationPopUpBox/Text").GetComponent<Text>().text);
            Assert.Equal("No", GameObject.Find("btn_2/Text").GetComponent<Text>().text);

            // btn_1 runs the first callback, so yes becomes 1, no stays 0 and the box is gone.
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Assert.Equal(1, yes);
            Assert.Equal(0, no);
            Assert.Null(GameObject.Find("ConfirmationMessage(Clone)"));

            // An alert gets only the OK callback; the controller's own OnOkBtnClickDestroy closes
            // it.
            alert.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, "Done", "OK", string.Empty, alert.OnOkBtnClickDestroy);
            Driver.Frames(1);
            Driver.Click("AlertMessage(Clone)/btn_1");
            Assert.Null(GameObject.Find("AlertMessage(Clone)"));
        }

        [Theory]
        [InlineData(TransitionType.SLIDE)]
        [InlineData(TransitionType.FADE)]
        [InlineData(TransitionType.POP)]
        public void UiControllerTakesAPanelOutAndInAndReportsCompletion(TransitionType transition)
        {
            // The panel starts at y = 360 so the slid-out position can be checked as 360 plus the
            // screen height.
            GameObject panel = Build.Ui("Panel", Build.Canvas("Canvas").transform);
            panel.transform.position = new Vector3(640f, 360f, 0f);
            UISystem system = panel.AddComponent<UISystem>();
            UIController controller = Build.Object("PanelUIController").AddComponent<UIController>();
            controller.AddUISystem(new TempUISystem("Panel", system, transition, LeanTweenType.easeOutQuad));
            int completed = 0;
            controller.AddOnCompleteTransition(() => completed++);

            // Taking the panel out starts one tween, which CheckTotalTweening counts until it ends
            // within the second waited below.
            controller.ActivateUI(false, "Panel");
            Assert.Equal(1, controller.CheckTotalTweening());
            Driver.Wait(1f);
            Assert.Equal(1, completed);
            Assert.Equal(0, controller.CheckTotalTweening());
            Assert.False(controller.CheckIsActive("Panel"));
            // Each transition leaves the panel out in its own way: SLIDE raises it by one screen
            // height (on a screen h pixels high it ends at 360 + h), FADE drops the group alpha to
            // 0, POP scales it to 0.
            if (transition == TransitionType.SLIDE) Assert.Equal(360f + Screen.height, panel.transform.position.y, 3);
            if (transition == TransitionType.FADE) Assert.Equal(0f, system.group.alpha, 3);
            if (transition == TransitionType.POP) Assert.Equal(0f, panel.transform.localScale.x, 3);

            controller.ActivateUI(true, "Panel");
            Driver.Wait(1f);
            Assert.Equal(2, completed);
            Assert.True(controller.CheckIsActive("Panel"));
            // Whichever transition ran, position, alpha and scale are all back at rest after it
            // comes in.
            Assert.Equal(360f, panel.transform.position.y, 3);
            Assert.Equal(1f, system.group.alpha, 3);
            Assert.Equal(1f, panel.transform.localScale.x, 3);
        }

        [Fact]
        public void LoadLevelByIdAndByNameGoesThroughTheLoadingScreenAndCountsVisits()
        {
            Engine.LoadScene("MainMenu");
            SceneManager scenes = SceneManager.GetInstance();
            // The visit count is read first so the check below is relative to whatever count
            // MainMenu already had.
            int visits = scenes.GetSceneCount("MainMenu");

            // Each of the three loads (id 0, by name, BackToMenu) goes through LoadingScene before
            // MainMenu, and each scene is waited for in turn.
            scenes.LoadLevel(0);
            RunUntilLoaded("LoadingScene");
            RunUntilLoaded("MainMenu");
            scenes.LoadLevel("MainMenu");
            RunUntilLoaded("LoadingScene");
            RunUntilLoaded("MainMenu");
            scenes.BackToMenu();
            RunUntilLoaded("LoadingScene");
            RunUntilLoaded("MainMenu");

            // Three loads add three visits; LoadingScene is not kept as the previous level, so
            // MainMenu is.
            Assert.Equal(visits + 3, scenes.GetSceneCount("MainMenu"));
            Assert.Equal("MainMenu", scenes.GetPreviousLevel());
            Assert.False(scenes.GetIsLoading());
        }
    }
}
