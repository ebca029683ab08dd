// An example caller of the web SDK (RenmeNo.*): two players register, log in and save a score, then the
// leaderboard, a profile, a password reset, the announcements page by page and a logout. Each request is
// sent at once and hands its answer to the callback. Run it against the backend stand-in (README).
using System;
using System.Collections;
using RenmeNo.Core.Utils;
using RenmeNo.DataManager;
using RenmeNo.HttpDelegate;
using RenmeNo.LeaderboardManager;
using RenmeNo.SettingsManager;
using RenmeNo.UserManager;

public static class Program
{
    // Sends a request, prints the service's answer and returns it decoded.
    private static Hashtable Answer(string what, Action<Action<Request>> send)
    {
        Request done = null;
        send(r => done = r);
        if (done.exception != null)
        {
            Console.WriteLine(what + ": " + done.exception.Message);
            Environment.Exit(1);
        }
        Console.WriteLine(what + ": " + done.response.Text);
        return (Hashtable)JSON.JsonDecode(done.response.Text);
    }

    private static string LogIn(string username, string password)
    {
        Settings.SetUsername(username);
        Settings.SetPassword(password);
        LoginRequest login = new LoginRequest();
        login.Send();
        Console.WriteLine("login " + username + " with " + password + ": status " + login.lresp.status);
        Settings.SetSessionid(login.lresp.sessionId);
        return login.lresp.sessionId;
    }

    private static void SaveScore(string score)
    {
        SaveDataRequest save = new SaveDataRequest();
        save.SetData("{\"score\":\"" + score + "\"}");
        Answer("save score " + score, save.Send);
    }

    public static void Main()
    {
        Settings.ApiKey = "example";
        foreach (string name in new[] { "amy", "ben" })
        {
            Settings.SetUsername(name);
            Settings.SetPassword(name + "-pw");
            Answer("register " + name, new RegisterRequest().Send);
        }

        LogIn("amy", "wrong-pw");
        LogIn("amy", "amy-pw");
        SaveScore("120");
        string session = LogIn("ben", "ben-pw");
        SaveScore("340");

        LeaderboardRequest board = new LeaderboardRequest();
        board.SetPage("1");
        board.SetLength("10");
        Answer("leaderboard", board.Send);

        GetProfileRequest profile = new GetProfileRequest();
        profile.SetSessionId(session);
        Answer("profile", profile.Send);

        ResetPasswordRequest reset = new ResetPasswordRequest();
        reset.SetNewPassword("ben-pw2");
        Answer("reset password", reset.Send);

        AnnouncementRequest news = new AnnouncementRequest();
        news.SetLength("2");
        ArrayList items;
        int page = 0;
        do
        {
            news.SetPage((++page).ToString());
            items = (ArrayList)Answer("announcements page " + page, news.Send)["announcements"];
        } while (items.Count == 2);

        LogoutRequest logout = new LogoutRequest();
        logout.SetSessionId(session);
        Answer("logout", logout.Send);
    }
}
