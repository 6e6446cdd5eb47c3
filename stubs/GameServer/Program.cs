// Starts the game server stand-in with the settings of its environment (see ServerSettings).
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main()
        {
            using (GameServer server = new GameServer(ServerSettings.FromEnvironment()))
            {
                server.Start();
                Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
