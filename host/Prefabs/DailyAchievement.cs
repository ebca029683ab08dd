// Prefab data of the daily achievements popup (Prefabs/DailyAchievement/DailyAchievementMain): the
// title, description, reward coin and button, the three achievements' rows, with the names
// DailyAchievementView finds, and the popup's UI controller.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class DailyAchievement
    {
        /// <summary>
        /// Builds one achievement row as an image named "Daily&lt;number&gt;", and names every
        /// child with that prefix; for example, number 2 gives "Daily2_Background", "Daily2_Coin"
        /// and "Daily2_Icon1" to "Daily2_Icon3".
        /// </summary>
        private static void Row(int number, Transform parent)
        {
            string name = "Daily" + number;
            Transform row = Host.Build.Image(name, parent).transform;
            Host.Build.Image(name + "_Background", row);
            Host.Build.Image(name + "_Coin", row);
            Host.Build.Text(name + "_CoinAmount", row);
            Host.Build.Image(name + "_Completed", row);
            for (int icon = 1; icon <= 3; icon++) Host.Build.Image(name + "_Icon" + icon, row);
            Host.Build.Text(name + "_Name", row);
            Host.Build.Text(name + "_Description", row);
        }

        [Prefab("Prefabs/DailyAchievement/DailyAchievementMain")]
        public static GameObject Build()
        {
            // The canvas is the prefab's root, and the popup itself is a child UI object under it.
            GameObject root = Host.Build.Canvas("DailyAchievementMain");
            GameObject popup = Host.Build.Ui("DailyAchievement", root.transform);
            // The popup's UISystem is kept because the controller entry below has to point at this
            // same component.
            UISystem system = popup.AddComponent<UISystem>();
            Host.Build.Image("DailyAchievementBackground", popup.transform);
            Host.Build.Text("DailyAchievementTitle", popup.transform);
            Host.Build.Text("DailyAchievementDescriptionText", popup.transform);
            Host.Build.Image("DailyAchievementCoin", popup.transform);
            // Build.Button adds an Image and a Button, and the button's label text becomes a child
            // of the button object.
            Host.Build.Text("DailyAchievementButtonText", Host.Build.Button("DailyAchievementButton", popup.transform).transform);
            for (int number = 1; number <= 3; number++) Row(number, popup.transform);

            UIController ui = Host.Build.Object("DailyAchievementUIController", root.transform).AddComponent<UIController>();
            // The entry's name "DailyAchievement" is the popup object's name, and it opens with
            // the POP transition.
            ui.allUI.Add(new TempUISystem("DailyAchievement", system, TransitionType.POP, LeanTweenType.easeOutQuad));
            // The view sits beside the controller under the root, and no fields are set on it
            // here.
            Host.Build.Object("DailyAchievementView", root.transform).AddComponent<DailyAchievementView>();
            return root;
        }
    }
}
