// Stand-in for the game's web service: keeps accounts, sessions, saved columns and
// scores in memory and answers each mode of GenericAPI.ashx with string-valued JSON.
// Requests arrive through the proxy setting (absolute URLs) or directly (paths). Any other
// path is a plain GET of a file under the folder in Files (the asset-bundle server); 404 otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Backend
{
    public class BackendServer
    {
        private class Account
        {
            public string Username;
            public string Password;
            public string Country = "";
            public string PictureUrl = "";
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private readonly List<string> announcements = new List<string>();
        private TcpListener listener;

        public int Port { get; private set; }

        /// <summary>The folder whose files are served by path; null serves none.</summary>
        public string Files { get; set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        /// <summary>Adds an announcement to the list that getannouncement pages through.</summary>
        public void AddAnnouncement(string text)
        {
            lock (gate) announcements.Add(text);
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine();
                    if (requestLine == null) return;
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string[] parts = requestLine.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "/";
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                        target = new Uri(target).PathAndQuery;

                    int status = 200;
                    string body;
                    string path = target.Split('?')[0];
                    if (path.EndsWith("GenericAPI.ashx", StringComparison.OrdinalIgnoreCase))
                        body = Answer(ParseQuery(target));
                    else
                    {
                        byte[] file = ReadFile(Uri.UnescapeDataString(path));
                        if (file != null)
                        {
                            Write(stream, 200, "application/octet-stream", file);
                            return;
                        }
                        status = 404;
                        body = "not found";
                    }
                    Write(stream, status, "application/json", Encoding.UTF8.GetBytes(body));
                }
                catch (IOException) { }
            }
        }

        private byte[] ReadFile(string path)
        {
            string root = Files;
            if (string.IsNullOrEmpty(root)) return null;
            root = Path.GetFullPath(root);
            string full = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (!full.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) || !File.Exists(full)) return null;
            return File.ReadAllBytes(full);
        }

        private static void Write(Stream stream, int status, string type, byte[] body)
        {
            string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n" +
                "Content-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }

        private static Dictionary<string, string> ParseQuery(string target)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            int mark = target.IndexOf('?');
            if (mark < 0) return query;
            foreach (string pair in target.Substring(mark + 1).Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                query[name] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return query;
        }

        private static string Get(Dictionary<string, string> query, string name)
        {
            string value;
            return query.TryGetValue(name, out value) ? value : "";
        }

        private static string Json(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        private static string Fail(string message)
        {
            return Json(new Dictionary<string, object> { { "status", "0" }, { "message", message } });
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        private string Answer(Dictionary<string, string> query)
        {
            lock (gate)
            {
                string mode = Get(query, "mode");
                switch (mode)
                {
                    case "register": return Register(query);
                    case "login": return Login(query);
                    case "logout": return Logout(query);
                    case "getuserprofile": return Profile(query);
                    case "resetpassword": return ResetPassword(query);
                    case "getannouncement": return Announcements(query);
                    case "loginwithfacebook": return FacebookLogin(query);
                    case "getdata": return GetData(query);
                    case "update": return Update(query);
                    case "getscoreranking": return Ranking(query);
                    default: return Fail("unknown mode " + mode);
                }
            }
        }

        private string Register(Dictionary<string, string> query)
        {
            string username = Get(query, "username");
            string password = Get(query, "password");
            if (username.Length == 0 || password.Length == 0) return Fail("username and password are required");
            if (accounts.ContainsKey(username)) return Fail("username already registered");
            accounts[username] = new Account { Username = username, Password = password, Country = Get(query, "country") };
            return Json(new Dictionary<string, object> { { "status", "1" }, { "username", username } });
        }

        private Dictionary<string, object> OpenSession(Account account)
        {
            string session = NewToken();
            sessions[session] = account.Username;
            return new Dictionary<string, object> {
                { "status", "1" }, { "macid", session }, { "username", account.Username },
                { "profile_picture_url", account.PictureUrl } };
        }

        private string Login(Dictionary<string, string> query)
        {
            Account account;
            if (!accounts.TryGetValue(Get(query, "username"), out account) || account.Password != Get(query, "password"))
                return Fail("wrong username or password");
            return Json(OpenSession(account));
        }

        private Account SessionAccount(Dictionary<string, string> query)
        {
            string username;
            Account account;
            if (sessions.TryGetValue(Get(query, "sessionid"), out username) && accounts.TryGetValue(username, out account))
                return account;
            return null;
        }

        private string Logout(Dictionary<string, string> query)
        {
            // LogoutRequest sends its session as "sessionId"; the other requests as "sessionid".
            string session = Get(query, "sessionId");
            if (!sessions.Remove(session.Length > 0 ? session : Get(query, "sessionid"))) return Fail("not logged in");
            return Json(new Dictionary<string, object> { { "status", "1" } });
        }

        private string Profile(Dictionary<string, string> query)
        {
            Account account = SessionAccount(query);
            if (account == null) return Fail("not logged in");
            return Json(new Dictionary<string, object> {
                { "status", "1" }, { "username", account.Username }, { "country", account.Country },
                { "profile_picture_url", account.PictureUrl } });
        }

        private string ResetPassword(Dictionary<string, string> query)
        {
            Account account;
            if (!accounts.TryGetValue(Get(query, "username"), out account) || account.Password != Get(query, "password"))
                return Fail("wrong username or password");
            string newPassword = Get(query, "newpassword");
            if (newPassword.Length == 0) return Fail("new password is required");
            account.Password = newPassword;
            return Json(new Dictionary<string, object> { { "status", "1" } });
        }

        private static List<T> Page<T>(List<T> items, Dictionary<string, string> query)
        {
            int page, length;
            if (!int.TryParse(Get(query, "page"), out page) || page < 1) page = 1;
            if (!int.TryParse(Get(query, "length"), out length) || length < 1) length = 10;
            return items.Skip((page - 1) * length).Take(length).ToList();
        }

        private string Announcements(Dictionary<string, string> query)
        {
            List<Dictionary<string, string>> items = announcements
                .Select((text, i) => new Dictionary<string, string> { { "id", (i + 1).ToString() }, { "message", text } })
                .ToList();
            return Json(new Dictionary<string, object> {
                { "status", "1" }, { "total", items.Count.ToString() }, { "announcements", Page(items, query) } });
        }

        private string FacebookLogin(Dictionary<string, string> query)
        {
            string facebookId = Get(query, "facebookid");
            if (facebookId.Length == 0 || Get(query, "facebooktoken").Length == 0) return Fail("facebook id and token are required");
            string username = "fb_" + facebookId;
            Account account;
            if (!accounts.TryGetValue(username, out account))
            {
                account = new Account { Username = username, Password = Get(query, "password") };
                accounts[username] = account;
            }
            Dictionary<string, object> answer = OpenSession(account);
            answer["access_token"] = NewToken();
            return Json(answer);
        }

        private string GetData(Dictionary<string, string> query)
        {
            Account account = SessionAccount(query);
            if (account == null) return Fail("not logged in");
            Dictionary<string, string> data = new Dictionary<string, string>();
            string[] names;
            try { names = JsonSerializer.Deserialize<string[]>(Get(query, "columnnames")); }
            catch (JsonException) { return Fail("columnnames must be a JSON array"); }
            foreach (string name in names ?? new string[0])
            {
                string value;
                data[name] = account.Data.TryGetValue(name, out value) ? value : "";
            }
            return Json(new Dictionary<string, object> { { "status", "1" }, { "data", data } });
        }

        private string Update(Dictionary<string, string> query)
        {
            Account account = SessionAccount(query);
            if (account == null) return Fail("not logged in");
            Dictionary<string, JsonElement> columns;
            try { columns = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(Get(query, "columnsandvalue")); }
            catch (JsonException) { return Fail("columnsandvalue must be a JSON object"); }
            foreach (KeyValuePair<string, JsonElement> column in columns ?? new Dictionary<string, JsonElement>())
            {
                account.Data[column.Key] = column.Value.ValueKind == JsonValueKind.String
                    ? column.Value.GetString() : column.Value.GetRawText();
            }
            return Json(new Dictionary<string, object> { { "status", "1" } });
        }

        private static double? Score(Account account)
        {
            double score;
            return double.TryParse(account.Data["score"], System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out score) ? score : (double?)null;
        }

        private string Ranking(Dictionary<string, string> query)
        {
            List<Dictionary<string, string>> ranking = accounts.Values
                .Where(a => a.Data.ContainsKey("score") && Score(a) != null)
                .OrderByDescending(a => Score(a))
                .Select((a, i) => new Dictionary<string, string> {
                    { "rank", (i + 1).ToString() }, { "username", a.Username }, { "score", a.Data["score"] } })
                .ToList();
            return Json(new Dictionary<string, object> { { "status", "1" }, { "ranking", Page(ranking, query) } });
        }
    }
}
