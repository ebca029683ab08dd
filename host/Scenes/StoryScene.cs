// Scene data of the story cut-scene (scene 12): the character's picture, name and typed dialog,
// the "continue" text, the full-screen button that skips or ends it, and the screen fader.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class StoryScene
    {
        [Scene("StoryScene")]
        public static void Build()
        {
            Host.Build.UiCamera();

            GameObject canvas = Host.Build.Canvas("StoryCanvas");
            Host.Build.Image("CharacterImg", canvas.transform);
            Host.Build.Text("CharacterNameTxt", canvas.transform);
            Host.Build.Text("DialogTxt", canvas.transform);
            Host.Build.Text("ContinueTxt", canvas.transform, "Tap to continue");
            Button button = Host.Build.Button("Button", canvas.transform);
            GameObject fader = Host.Build.Ui("screenFader", canvas.transform);
            fader.AddComponent<CanvasGroup>();
            fader.AddComponent<ScreenFaderManager>();
            Host.Build.Object("StoryScript", canvas.transform).AddComponent<StoryView>();
            StoryManager manager = Host.Build.Object("StoryManager", canvas.transform).AddComponent<StoryManager>();
            button.onClick.AddListener(manager.OnScreenClick);
        }
    }
}
