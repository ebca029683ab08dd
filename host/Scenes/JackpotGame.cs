// Scene data of the jackpot game (scene 15), which the tournament opens when the player reaches
// world rank 1: the game has no scripts of it, so the scene holds only its camera and canvas.
using UnityEngine;

namespace Host.Scenes
{
    public static class JackpotGame
    {
        [Scene("JackpotGame")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Canvas("JackpotCanvas");
        }
    }
}
