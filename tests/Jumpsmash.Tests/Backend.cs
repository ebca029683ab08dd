using System;
using System.Collections;
using Backend;
using RenmeNo.Core.Utils;
using RenmeNo.HttpDelegate;
using RenmeNo.SettingsManager;
using Xunit;

namespace Jumpsmash.Tests
{
    /// <summary>
    /// The engine and the backend are static and shared, so tests in this collection must run one
    /// at a time.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// One backend stand-in for the whole test run; the SDK reaches it through the proxy setting.
    /// </summary>
    public static class TestBackend
    {
        public static readonly BackendServer Server = StartServer();

        private static BackendServer StartServer()
        {
            BackendServer server = new BackendServer();
            // Port 0 lets the system pick a free port, and Port then gives the one taken.
            server.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
            Settings.ApiKey = "testkey";
            return server;
        }

        /// <summary>Sends through a request's Send(Action&lt;Request&gt;) and decodes the answer.</summary>
        public static Hashtable Call(Action<Action<Request>> send)
        {
            Request done = null;
            // Send must call back before it returns, because done is read right after this line.
            send(r => done = r);
            Assert.Null(done.exception);
            return (Hashtable)JSON.JsonDecode(done.response.Text);
        }
    }
}
