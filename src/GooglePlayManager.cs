/*
 * Keeps one persistent object that makes Play Games the Social platform, signs the local user in
 * at startup, and then sends score posts, achievement progress and the built-in UIs through
 * Unity's Social API. Callers pick leaderboards and achievements by their position in fixed ID
 * tables, not by ID.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GooglePlayManager : MonoBehaviour
{
    static GooglePlayManager instance;
    private readonly string[] achievementIds = {"ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_2", "ACHIEVEMENT_ID_3", "ACHIEVEMENT_ID_4", "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_6", "ACHIEVEMENT_ID_7"};

    private readonly string[] leaderboardIds = {"LEADERBOARD_ID_1", "LEADERBOARD_ID_2"};

    public static GooglePlayManager Instance
    { get { return instance; } }

    private static System.Action<bool> authenticateCallback;
    private static System.Action<bool> achievementCallback;
    private static System.Action<bool> scoreCallback;

    void Awake()
    {
        // A copy made by a later scene load is destroyed at once, so only the first instance
        // survives and goes on to run Start.
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

    }

    void Start()
    {
        Init();
    }

    public void PostLeaderboard(int leaderBoard_id, int score)
    {
        // leaderBoard_id must be 0 or 1; any other value throws IndexOutOfRangeException before a
        // score is reported.
        string tableIDToPost = leaderboardIds[leaderBoard_id];
        if (scoreCallback == null)
            scoreCallback = OnScoreReported;
        Social.ReportScore(score, tableIDToPost, scoreCallback);
    }

    static private void OnScoreReported(bool success)
    {
    }

    void Init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        // The configuration is installed before Activate, which points Social calls at Play Games;
        // authentication comes after both.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        ILocalUser localUser = Social.localUser;
        if (authenticateCallback == null)
            authenticateCallback = OnAuthenticated;
        localUser.Authenticate(authenticateCallback);
    }

    static void OnAuthenticated(bool success)
    {
        Debug.Log(success);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void PostLevelAchievement(int level_id)
    {
        // Level ids at or past the table length are ignored, so 7 or more posts nothing.
        if (level_id < achievementIds.Length)
        {
           
            string achievementID = achievementIds[level_id];
            if (achievementCallback == null)
                achievementCallback = (success) => { return; };
            Social.ReportProgress(achievementID, GameStorageKeys.PercentFull, achievementCallback);
        }
    }

}
