// Scene data of the multiplayer match (InGameMultiplayerScene): the singles match's objects (the match
// builder of the singles issue) with MultiGameplayController on the GameController object and the
// match's network side, MultiplayerInGameController (the RPC target, Photon view 1) with its
// poor-connection icon. Parts adds these to a built singles match; the scene is registered
// ([Scene("InGameMultiplayerScene")]) once that match builder is in: Parts(its GameController, its canvas).
using UnityEngine;

namespace Host.Scenes
{
    public static class InGameMultiplayerScene
    {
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
