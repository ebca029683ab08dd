// Scene data of the asset-bundle download screen (the master build's first scene): the progress
// bar and text, the two lens flares and AssetBundleController. Its manifest URL is the scene's
// serialized value, given here by the setting JUMPSMASH_BUNDLE_MANIFEST (a URL on this machine).
using System;
using UnityEngine;

namespace Host.Scenes
{
    public static class AssetBundleScene
    {
        [Scene("AssetBundleScene")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();

            GameObject canvas = Host.Build.Canvas("Canvas");
            GameObject bar = Host.Build.Ui("LoadingBar", canvas.transform);
            ((RectTransform)bar.transform).sizeDelta = new Vector2(1000f, 20f);
            bar.transform.position = new Vector3(-500f, 0f, 0f);
            Host.Build.Text("LoadingText", canvas.transform, "Downloading..0%");
            // The flares are at rest (brightness 0) once the bar is full.
            Host.Build.Object("FlareTop").AddComponent<LensFlare>().brightness = 0f;
            Host.Build.Object("FlareBottom").AddComponent<LensFlare>().brightness = 0f;

            AssetBundleController controller = Host.Build.Object("AssetBundleController").AddComponent<AssetBundleController>();
            controller.url = Environment.GetEnvironmentVariable("JUMPSMASH_BUNDLE_MANIFEST");
            controller.version = 1;
        }
    }
}
