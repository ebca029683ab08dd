// Scene data of the doubles match (InGameDoubleScene): the singles match's parts, the formation
// controller that places the four players, and the game controller with the doubles gameplay.
using UnityEngine;

namespace Host.Scenes
{
    public static class InGameDoubleScene
    {
        [Scene("InGameDoubleScene")]
        public static void Build()
        {
            InGameScene.Match();
            Host.Build.Object("DoubleFormationController").AddComponent<DoubleFormationController>();
            GameObject controller = Host.Build.Object("GameController");
            controller.AddComponent<DoubleGameplayController2>();
            controller.AddComponent<CinematicsGameplayController>();
            InGameScene.Controller(controller.AddComponent<GameController>());
        }
    }
}
