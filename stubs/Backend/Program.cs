// Stand-in for the game's web service (GenericAPI.ashx): a small HTTP server on 127.0.0.1.
// Usage: dotnet run --project stubs/Backend [PORT [FOLDER]]   (0 or nothing: a free port;
// FOLDER: files served by path, e.g. the asset bundles and their manifest)
// Then start the game with http_proxy=http://127.0.0.1:PORT so the SDK's URLs reach it.
using System;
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
            server.Start(port);
            Console.WriteLine("Backend listening on http://127.0.0.1:" + server.Port + "/");
            Console.WriteLine("Start the game with http_proxy=http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
