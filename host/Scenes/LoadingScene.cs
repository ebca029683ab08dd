// Scene data of the loading screen: the loading picture, texts and progress bar.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the loading screen's camera and canvas, and gives a LoadingController placed under
    /// the canvas its logo image, the bar's RectTransform and three loading sprites.
    /// </summary>
    public static class LoadingScene
    {
        [Scene("LoadingScene")]
        public static void Build()
        {
            Host.Build.UiCamera();

            GameObject canvas = Host.Build.Canvas("Canvas");
            Host.Build.Image("Loading", canvas.transform);
            Host.Build.Text("LoadingText", canvas.transform);
            Host.Build.Text("TipsText", canvas.transform);
            GameObject bar = Host.Build.Ui("LoadingBar", canvas.transform);
            // The bar is moved to world x −70.74 right after it is made.
            bar.transform.position = new Vector3(-70.74f, 0f, 0f);

            LoadingController loading = Host.Build.Object("LoadingController", canvas.transform).AddComponent<LoadingController>();
            loading.logoImage = Host.Build.Image("Logo", canvas.transform);
            loading.loadingBar = (RectTransform)bar.transform;
            // Resources.Load returns null for a path it cannot find, so a missing texture leaves a
            // null entry in the list instead of raising an error here.
            loading.loadingImage = new List<Sprite>
            {
                Resources.Load<Sprite>("Textures/Loading/Loading_1"),
                Resources.Load<Sprite>("Textures/Loading/Loading_2"),
                Resources.Load<Sprite>("Textures/Loading/Loading_3")
            };
        }
    }
}
