// Scene data of the multiplayer match (InGameMultiplayerScene): the singles match's objects (the match
// builder's parts) with MultiGameplayController on the GameController object and the match's network
// side, MultiplayerInGameController (the RPC target, Photon view 1) with its poor-connection icon.
using UnityEngine;

namespace Host.Scenes
{
    public static class InGameMultiplayerScene
    {
        [Scene("InGameMultiplayerScene")]
        public static void Build()
        {
            InGameScene.Match();
            GameController game = Host.Build.Object("GameController").AddComponent<GameController>();
            InGameScene.Controller(game);
            Parts(game, GameObject.Find("InGameUi").transform);
        }

        public static MultiplayerInGameController Parts(GameController game, Transform canvas)
        {
            MultiplayerInGameController network = Host.Build.Object("MultiplayerInGameController").AddComponent<MultiplayerInGameController>();
            network.gameController = game;
            network.gamePlayController = game.gameObject.AddComponent<MultiGameplayController>();
            network.poorConnection = Host.Build.Image("PoorConnection", canvas);
            return network;
        }
    }
}
