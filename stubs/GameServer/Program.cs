// Stands in for the game's server: runs GameServer.Server on 127.0.0.1 at the port given as the first argument.
using System;
using System.Threading;

namespace GameServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            var server = new Server();
            server.Start(port);
            Console.WriteLine($"Game server stand-in listening on http://127.0.0.1:{port}/api");
            stop.Wait();
            server.Stop();
        }
    }
}
