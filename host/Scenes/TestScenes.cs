// Scene data of the developers' test scenes, which no other scene loads (the host starts them with
// JUMPSMASH_FIRST_SCENE): TestStadium (four stadium sets that its OnGUI buttons switch, with their
// lightmaps, and two cameras to swap), TestTime (the date and time helpers), DelegateScript and
// TestAssetBundleManager (its manifest URL is the setting JUMPSMASH_BUNDLE_MANIFEST, as for AssetBundleScene).
using System;
using UnityEngine;

namespace Host.Scenes
{
    public static class TestScenes
    {
        [Scene("TestStadium")]
        public static void Stadium()
        {
            Host.Build.Object("Camera_1").AddComponent<Camera>().gameObject.tag = "MainCamera";
            Host.Build.Object("Camera_2").AddComponent<Camera>();
            TestStadium test = Host.Build.Object("TestStadium").AddComponent<TestStadium>();
            test.stadiumMalaysia = Host.Build.Object("Stadium_Malaysia");
            test.stadiumAmerica = Host.Build.Object("Stadium_America");
            test.stadiumEngland = Host.Build.Object("Stadium_England");
            test.stadiumChina = Host.Build.Object("Stadium_China");
            test.stadiumAmerica.SetActive(false);
            test.stadiumEngland.SetActive(false);
            test.stadiumChina.SetActive(false);
            test.lightmaploader = Host.Build.Object("LightmapLoader").AddComponent<LightmapLoader>();
        }

        [Scene("TestTime")]
        public static void Time()
        {
            Host.Build.Object("TestTime").AddComponent<TestTime>();
        }

        [Scene("TestAssetBundleManager")]
        public static void AssetBundles()
        {
            TestAssetBundleManager test = Host.Build.Object("TestAssetBundleManager").AddComponent<TestAssetBundleManager>();
            test.url = Environment.GetEnvironmentVariable("JUMPSMASH_BUNDLE_MANIFEST");
            test.version = 1;
        }

        [Scene("DelegateScript")]
        public static void Delegate()
        {
            Host.Build.Object("DelegateScript").AddComponent<DelegateScript>();
        }
    }
}
