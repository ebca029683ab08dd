// Scene data of the main menu's PlayerTags button: it opens the account popup and shows the
// signed-in account (PlayerTagOnClick).
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static partial class MainMenu
    {
        public static void PlayerTags()
        {
            GameObject canvas = Host.Build.Canvas("PlayerTagsCanvas");
            Button button = Host.Build.Button("BtnPlayerTags", canvas.transform);
            PlayerTagOnClick onClick = button.gameObject.AddComponent<PlayerTagOnClick>();
            onClick.logo = Host.Build.Image("Logo", button.transform);
            onClick.txtAccount = Host.Build.Text("TxtAccount", button.transform);
        }
    }
}
