// Stand-in for the game's servers: runs the stand-in server alone until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        /// <summary>Arguments: [data folder] [script] [HTTP port] [socket port]; paths relative to the repository root.</summary>
        public static void Main(string[] args)
        {
            var server = new GameServer(
                args.Length > 0 ? args[0] : "stubs/Server/data",
                args.Length > 1 ? args[1] : "stubs/Server/scripts/lobby.json",
                args.Length > 2 ? int.Parse(args[2]) : 0,
                args.Length > 3 ? int.Parse(args[3]) : 0);
            server.Log = Console.WriteLine;
            server.Start();
            Console.WriteLine("HTTP on 127.0.0.1:" + server.HttpPort + ", socket on 127.0.0.1:" + server.SocketPort + "; Ctrl+C stops.");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Dispose();
        }
    }
}
