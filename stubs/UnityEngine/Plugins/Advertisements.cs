// Stand-in of the Unity Ads plugin (UnityEngine.Advertisements): Initialize only records the game id.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string GameId { get; private set; }
        public static bool isInitialized { get { return GameId != null; } }
        public static void Initialize(string gameId) { GameId = gameId; }
        public static void Initialize(string gameId, bool testMode) { GameId = gameId; }
    }
}
