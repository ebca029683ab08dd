using System.Collections;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    /// <summary>
    /// The asset-bundle download screen and AssetBundleManager against the backend stand-in serving
    /// the test bundles (Bundles/: manifest.xml lists Court and Crowd; missing.xml Court and a bundle that is not
    /// there: both list two, as the manager keeps the progress share per bundle of its first manifest).
    /// </summary>
    public class AssetBundleTests : GameTest
    {
        /// <summary>
        /// Caching.FileFor hashes the exact URL string, so IsVersionCached finds a bundle only
        /// under the same URL text that downloaded it.
        /// </summary>
        private const string Court = "http://127.0.0.1/bundles/Court.unity3d";
        private const string Crowd = "http://127.0.0.1/bundles/Crowd.unity3d";
        private static readonly string Bundles = Path.Combine(Driver.RepositoryRoot(), "tests", "Jumpsmash.Tests", "Bundles");

        public AssetBundleTests()
        {
            // Unity would reload the domain: no bundle, manifest entry or download screen left from another test.
            AssetBundleManager.dictAssetBundleRefsForUrl.Clear();
            AssetBundleManager.dictAssetBundleRefsForName.Clear();
            AssetBundleManager.GetAssetBundleUrlList().Clear();
            AssetBundleManager.GetAssetBundleVersionList().Clear();
            AssetBundleManager.OnErrorDownload = null;
            AssetBundleManager.OnXMLErrorDownload = null;
            // Some tests withdraw the files or stop the server; each test's constructor serves the
            // bundles again.
            TestBackend.Server.Files = Bundles;
            Manifest("manifest.xml");
        }

        private static void Manifest(string file)
        {
            // The address carries the backend's current port, so it is rebuilt whenever the
            // manifest is chosen.
            System.Environment.SetEnvironmentVariable("JUMPSMASH_BUNDLE_MANIFEST", "http://127.0.0.1:" + TestBackend.Server.Port + "/" + file);
        }

        private static string LoadingText()
        {
            return GameObject.Find("LoadingText").GetComponent<Text>().text;
        }

        private static void Download(string url)
        {
            // The coroutine is wrapped so a flag is set once it finishes; up to 600 frames are
            // stepped, then the assertion fails if it never ended.
            bool done = false;
            Build.Object("Runner").AddComponent<MonoBehaviour>().StartCoroutine(Then(AssetBundleManager.DownloadAssetBundle(url, 1, DownloadAssetBundleType.DIRECT), () => done = true));
            for (int i = 0; i < 600 && !done; i++) Engine.Step();
            Assert.True(done);
        }

        private static IEnumerator Then(IEnumerator routine, System.Action after)
        {
            yield return routine;
            after();
        }

        [Fact]
        public void ManifestDownloadCachesEveryBundleThenLoadsTheMainMenu()
        {
            Engine.LoadScene("AssetBundleScene");
            // Steps up to 1800 frames, stopping early once the loading text reaches 100%.
            for (int i = 0; i < 1800 && !LoadingText().EndsWith("...100%"); i++) Engine.Step();
            Assert.Equal("Getting comfortable...100%", LoadingText());
            Assert.Equal(100f, AssetBundleManager.GetDownloadProgress());
            Assert.True(Caching.IsVersionCached(Court, 1) && Caching.IsVersionCached(Crowd, 1));
            Assert.Equal(new[] { "Court", "Crowd" }, AssetBundleManager.dictAssetBundleRefsForName.Keys.OrderBy(k => k));
            RunUntilLoaded("MainMenu", 5f);
        }

        [Fact]
        public void DirectDownloadGivesTheBundlesAssetsAndIsNotDownloadedAgainOnceCached()
        {
            Download(Court);
            // By bundle name every Texture2D in the bundle is returned, here CourtFloor and
            // CourtNet; by URL with an asset name, only that one.
            Assert.Equal(new[] { "CourtFloor", "CourtNet" }, AssetBundleManager.LoadAssetBundle<Texture2D>("Court", GetAssetBundleType.NAME).Select(t => t.name));
            Assert.Equal("CourtNet", AssetBundleManager.LoadAssetBundle<Texture2D>("CourtNet", Court, GetAssetBundleType.URL).name);

            AssetBundleManager.UnloadBundle("Court", GetAssetBundleType.NAME, false);
            // With the bundle unloaded and the backend serving no files, the next Download can
            // succeed only from the cache file the first one wrote.
            TestBackend.Server.Files = null;
            Download(Court);
            Assert.Equal(2, AssetBundleManager.LoadAssetBundle<Texture2D>(Court, GetAssetBundleType.URL).Count);

            AssetBundleManager.CleanCache();
            Assert.False(Caching.IsVersionCached(Court, 1));
        }

        [Fact]
        public void ServerDownShowsTheRetryDialogAndRetryAfterItIsUpSucceeds()
        {
            int port = TestBackend.Server.Port;
            // Stopping the backend makes the manifest request fail; finally restarts it on the
            // same port, so the manifest URL stays valid even if an assertion fails.
            TestBackend.Server.Stop();
            try
            {
                Engine.LoadScene("AssetBundleScene");
                Driver.Frames(2);
                Assert.Equal("Could not connect to server. Please press OK to retry.", GameObject.Find("AlertPopUpBox/Text").GetComponent<Text>().text);
            }
            finally
            {
                TestBackend.Server.Start(port);
            }
            // btn_1 is the dialog's OK; it retries with the server back up, and the run reaches
            // the main menu with Crowd cached.
            Driver.Click("AlertMessage(Clone)/btn_1");
            Assert.Null(GameObject.Find("AlertMessage(Clone)"));
            RunUntilLoaded("MainMenu");
            Assert.True(Caching.IsVersionCached(Crowd, 1));
        }

        [Fact]
        public void InternetCheckerPingsThePingHostAndFindsTheConnection()
        {
            bool? found = null;
            // found stays null until a callback runs; Ping always targets the loopback ping host,
            // so success is expected.
            AssetBundleManager.OnPingSuccess = () => found = true;
            AssetBundleManager.OnPingFail = () => found = false;
            Build.Object("Runner").AddComponent<MonoBehaviour>().StartCoroutine(AssetBundleManager.InternetChecker(true));
            // Ping.isDone never turns true without an answer, so the 600-frame cap bounds the wait
            // and a null found fails Assert.True.
            for (int i = 0; i < 600 && found == null; i++) Engine.Step();
            Assert.True(found);
        }

        [Theory]
        [InlineData("nothere.xml")]
        [InlineData("missing.xml")]
        public void BadManifestOrBundleUrlShowsTheRetryDialog(string manifest)
        {
            // nothere.xml is not served at all, while missing.xml is served but lists a bundle
            // that is not.
            Manifest(manifest);
            Engine.LoadScene("AssetBundleScene");
            Driver.Wait(2f);
            Assert.NotNull(GameObject.Find("AlertMessage(Clone)"));
            Assert.Equal("Downloading..0%", LoadingText());
            Driver.Wait(5f);
            // Five more seconds without pressing the dialog must leave the game on the download
            // scene.
            Assert.Equal("AssetBundleScene", Application.loadedLevelName);
        }
    }
}
