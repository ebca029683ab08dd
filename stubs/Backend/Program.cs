// Stand-in for the game's web service (GenericAPI.ashx): a small HTTP server on 127.0.0.1.
// Usage: dotnet run --project stubs/Backend [PORT [FOLDER]]   (0 or nothing: a free port;
// FOLDER: files served by path, e.g. the asset bundles and their manifest; its announcements.txt,
// if there is one, holds the announcements that getannouncement pages through, one a line)
// Then start the game with http_proxy=http://127.0.0.1:PORT so the SDK's URLs reach it.
using System;
using System.IO;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            BackendServer server = new BackendServer();
            if (args.Length > 1) server.Files = args[1];
            string news = args.Length > 1 ? Path.Combine(args[1], "announcements.txt") : null;
            if (news != null && File.Exists(news))
            {
                foreach (string line in File.ReadAllLines(news)) if (line.Length > 0) server.AddAnnouncement(line);
            }
            server.Start(port);
            Console.WriteLine("Backend listening on http://127.0.0.1:" + server.Port + "/");
            Console.WriteLine("Start the game with http_proxy=http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
