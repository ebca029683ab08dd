// Scene data of How to play (TutorialScene): the singles match's parts without the info board, the
// tutorial's text box (title, typed text, the two finger guides) and its controller, and the game
// controller with the tutorial gameplay.
using UnityEngine;

namespace Host.Scenes
{
    public static class TutorialScene
    {
        [Scene("TutorialScene")]
        public static void Build()
        {
            InGameScene.Match(false);
            GameObject box = Host.Build.Image("Tutorial", Host.Build.Canvas("TutorialCanvas").transform).gameObject;
            Host.Build.Text("TxtTutorialTitle", box.transform);
            Host.Build.Text("TxtTutorial", box.transform);
            Host.Build.Image("Finger1", box.transform);
            Host.Build.Image("Finger2", box.transform);
            Host.Build.Object("TutorialController").AddComponent<TutorialController>();
            GameObject controller = Host.Build.Object("GameController");
            controller.AddComponent<TutorialGameplayController>();
            InGameScene.Controller(controller.AddComponent<GameController>());
        }
    }
}
