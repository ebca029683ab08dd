// Scene data of the main menu: the UI camera, the UI sounds and the music player.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    // The menu's parts are built by the methods of this partial class, one file per part (MainMenu.<Part>.cs).
    public static partial class MainMenu
    {
        [Scene("MainMenu")]
        public static void Build()
        {
            Camera camera = Host.Build.Object("UICamera").AddComponent<Camera>();
            camera.gameObject.tag = "UICamera";
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            MusicPlayer();
            PlayerTags();
            Shop();
        }

        // The "now playing" overlay; MusicPlayerManager keeps it across scenes.
        public static void MusicPlayer()
        {
            GameObject main = Host.Build.Object("MusicPlayerMain");
            Host.Build.Object("MusicPlayerManager", main.transform).AddComponent<MusicPlayerManager>();
            Host.Build.Object("MusicPlayerController", main.transform).AddComponent<MusicPlayerController>();
            Host.Build.Object("MusicPlayerCamera", main.transform).AddComponent<Camera>();
            GameObject ui = Host.Build.Canvas("MusicPlayerUI");
            ui.transform.SetParent(main.transform, false);
            GameObject player = Host.Build.Ui("MusicPlayer", ui.transform);
            Host.Build.Text("SongName", player.transform);
            Host.Build.Text("SingerName", player.transform);
            Host.Build.Image("DiskIcon", player.transform);
            Host.Build.Image("JumpSmashIcon", player.transform);
        }
    }
}
