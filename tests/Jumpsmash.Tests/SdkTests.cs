/*
 * Sends the SDK request classes straight to the test backend and checks their answers. Requests
 * take the username, password and session id from the static Settings, so LogIn sets these,
 * registers, logs in and stores the session before later requests go out. Most replies are read
 * through TestBackend.Call as keyed values. LoginRequest and FacebookRequest are sent directly and
 * read through their response fields. Global state these tests change (the staging flag, IsDebug,
 * the console writer and the running server) is restored by the constructor or a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using RenmeNo.DataManager;
using RenmeNo.HttpDelegate;
using RenmeNo.LeaderboardManager;
using RenmeNo.Core.Utils;
using RenmeNo.SettingsManager;
using RenmeNo.SocialAuthManager;
using RenmeNo.UserManager;
using Xunit;

namespace Jumpsmash.Tests
{
    /// <summary>
    /// Joins the xUnit collection named Engine, so these tests do not run in parallel with others
    /// in that collection.
    /// </summary>
    [Collection("Engine")]
    public class SdkTests
    {
        public SdkTests()
        {
            Assert.NotNull(TestBackend.Server);
            Settings.StagingBuild = true;
        }

        private static string NewUser()
        {
            // "user" plus 8 hex digits of a new GUID, a name not yet registered on the shared
            // backend.
            return "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Registers the name and logs it in. The returned session id is also stored in Settings
        /// for the requests that follow.
        /// </summary>
        private static string LogIn(string username, string password)
        {
            Settings.SetUsername(username);
            Settings.SetPassword(password);
            Assert.Equal("1", TestBackend.Call(new RegisterRequest().Send)["status"]);
            LoginRequest login = new LoginRequest();
            login.Send();
            Assert.Equal("1", login.lresp.status);
            Settings.SetSessionid(login.lresp.sessionId);
            return login.lresp.sessionId;
        }

        [Fact]
        public void SettingsBuildsTheServiceUrl()
        {
            // ServiceUrl is built from every value set here. Adding "page" twice keeps only the
            // last value, so page=2 appears and page=1 does not.
            Settings.SetMode("login");
            Settings.AddString("page", "1");
            Settings.AddString("page", "2");
            Settings.SetUsername("amy");
            Settings.SetPassword("secret");
            Settings.SetSessionid("s1");
            string url = Settings.ServiceUrl;
            Assert.StartsWith("http://staging.backend.example/Web.API.Staging/GenericAPI.ashx?apikey=testkey", url);
            Assert.Contains("&mode=login", url);
            Assert.Contains("&version=1", url);
            Assert.Contains("&page=2", url);
            Assert.DoesNotContain("page=1", url);
            Assert.Contains("&username=amy", url);
            // The password is sent as Encryption.Md5Sum of the plain text, and the next line pins
            // that to a lowercase 32-digit hex digest.
            Assert.Contains("&password=" + Encryption.Md5Sum("secret"), url);
            Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", Encryption.Md5Sum("secret"));
            Assert.Contains("&sessionid=s1", url);

            // With StagingBuild off the URL points at the live host. The constructor turns the
            // flag back on for the next test.
            Settings.StagingBuild = false;
            Assert.StartsWith("https://www.backend.example/api/GenericAPI.ashx?apikey=testkey", Settings.ServiceUrl);
        }

        [Fact]
        public void RegisterThenLogInAndWrongPasswordFails()
        {
            string user = NewUser();
            Assert.NotEmpty(LogIn(user, "pw1"));

            // Only the Settings password changes, so the same user logs in with a wrong password
            // and gets status 0 and an empty session id.
            Settings.SetPassword("wrong");
            LoginRequest login = new LoginRequest();
            login.Send();
            Assert.Equal("0", login.lresp.status);
            Assert.Equal("", login.lresp.sessionId);
        }

        [Fact]
        public void ProfileResetPasswordAnnouncementsAndLogout()
        {
            string user = NewUser();
            string session = LogIn(user, "pw1");
            TestBackend.Server.AddAnnouncement("first");
            TestBackend.Server.AddAnnouncement("second");

            GetProfileRequest profile = new GetProfileRequest();
            profile.SetSessionId(session);
            Assert.Equal(user, TestBackend.Call(profile.Send)["username"]);

            // Once the stored password is changed, the Settings value is set to pw2 so the next
            // login uses it.
            ResetPasswordRequest reset = new ResetPasswordRequest();
            reset.SetNewPassword("pw2");
            Assert.Equal("1", TestBackend.Call(reset.Send)["status"]);
            Settings.SetPassword("pw2");
            LoginRequest login = new LoginRequest();
            login.Send();
            Assert.Equal("1", login.lresp.status);

            AnnouncementRequest news = new AnnouncementRequest();
            // Page 2 with length 1 is expected to hold only the second announcement.
            news.SetPage("2");
            news.SetLength("1");
            ArrayList page = (ArrayList)TestBackend.Call(news.Send)["announcements"];
            Assert.Single(page);
            Assert.Equal("second", ((Hashtable)page[0])["message"]);

            LogoutRequest logout = new LogoutRequest();
            logout.SetSessionId(session);
            Assert.Equal("1", TestBackend.Call(logout.Send)["status"]);
            // The first logout ends the session, so sending the same request again returns status
            // 0.
            Assert.Equal("0", TestBackend.Call(logout.Send)["status"]);
        }

        [Fact]
        public void SaveThenGetDataAndLeaderboardRanksScores()
        {
            string low = NewUser(), high = NewUser();
            LogIn(low, "pw");
            SaveDataRequest save = new SaveDataRequest();
            // Values are saved as JSON strings and read back by a list of keys. With scores of -5
            // and -1, the test expects -1 to rank first.
            save.SetData("{\"score\":\"-5\",\"coins\":\"12\"}");
            Assert.Equal("1", TestBackend.Call(save.Send)["status"]);

            GetDataRequest get = new GetDataRequest();
            get.SetData("[\"coins\",\"score\"]");
            Hashtable data = (Hashtable)TestBackend.Call(get.Send)["data"];
            Assert.Equal("12", data["coins"]);
            Assert.Equal("-5", data["score"]);

            LogIn(high, "pw");
            save = new SaveDataRequest();
            save.SetData("{\"score\":\"-1\"}");
            TestBackend.Call(save.Send);

            LeaderboardRequest board = new LeaderboardRequest();
            board.SetPage("1");
            // Length 1000 on page 1 lets both users be found among those registered by other
            // tests. Rank is 1-based, so the entry at index i carries i + 1.
            board.SetLength("1000");
            ArrayList ranking = (ArrayList)TestBackend.Call(board.Send)["ranking"];
            int highAt = ranking.IndexOf(ranking.Cast<Hashtable>().First(r => (string)r["username"] == high));
            int lowAt = ranking.IndexOf(ranking.Cast<Hashtable>().First(r => (string)r["username"] == low));
            Assert.True(highAt < lowAt);
            Assert.Equal((highAt + 1).ToString(), ((Hashtable)ranking[highAt])["rank"]);
        }

        [Fact]
        public void FacebookLoginFillsAccessToken()
        {
            // No earlier login is needed: these values give status 1 and a non-empty access token.
            FacebookRequest facebook = new FacebookRequest();
            facebook.SetFBToken("token");
            facebook.SetFBAppId("app");
            facebook.SetFBUserId("1234");
            facebook.Send();
            Assert.Equal("1", facebook.fbresp.status);
            Assert.NotEmpty(facebook.fbresp.accessToken);
        }

        [Fact]
        public void LoggingFollowsIsDebug()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // With IsDebug off a request prints nothing; with it on, the request prints its
                // ServiceUrl. The finally block restores IsDebug and the console even if an
                // assertion fails.
                Settings.IsDebug = false;
                new LeaderboardRequest().Send(r => { });
                Assert.Equal("", output.ToString());
                Settings.IsDebug = true;
                new LeaderboardRequest().Send(r => { });
                Assert.Contains("Settings.ServiceUrl : http://staging.backend.example/", output.ToString());
            }
            finally
            {
                Settings.IsDebug = false;
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ServerDownSetsExceptionAndFailsLogin()
        {
            // The port is saved so the finally block restarts the server on it. While the server
            // is down, the callback gets a Request with its exception set, and login reports
            // status 0.
            int port = TestBackend.Server.Port;
            TestBackend.Server.Stop();
            try
            {
                Request failed = null;
                new LeaderboardRequest().Send(r => failed = r);
                Assert.NotNull(failed.exception);
                LoginRequest login = new LoginRequest();
                login.Send();
                Assert.Equal("0", login.lresp.status);
            }
            finally
            {
                TestBackend.Server.Start(port);
            }
        }
    }
}
