// Stand-in of the Unity Ads plugin (UnityEngine.Advertisements): Initialize only records the game id.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string GameId { get; private set; }
        public static void Initialize(string gameId) { GameId = gameId; }
    }
}
