/*
 * Holds only public constants: a server base address with an auth endpoint path, a long set of
 * upper-case string keys naming stored player, progress, skill, box and settings values, and a few
 * numeric limits and factors. The class has no fields, state or methods. Because every member is
 * const, each value is written into the referencing code at compile time.
 */
using UnityEngine;

public class GameStorageKeys {
    /// <summary>
    /// The base ends with a slash and the endpoint has none at its start, so joining the two
    /// strings gives exactly one slash between them.
    /// </summary>
    public const string ServerBaseUrl = "http://server.example/";
    public const string AuthEndpoint = "wb/auth_30.php";

    public const string DeviceIdKey = "DEVICE_ID";
    public const string TokenKey = "TOKEN";
    public const string VersionKey = "VERSION";
    public const string MemberNoKey = "MEMBER_NO";

    /// <summary>
    /// Each key here is just its string. Two names sharing the same string would point at the same
    /// entry, so a new key needs a value not already used.
    /// </summary>
    public const string RemainCoinKey = "REMAIN_COIN";
    public const string RemainCashKey = "REMAIN_CASH";
    public const string RemainTrollTokenKey = "REMAIN_TROLLTOKEN";
    public const string RemainPointKey = "REMAIN_POINT";

    public const string CurrentMapIndexKey = "CURRENT_MAP_INDEX";
    public const string CurrentStageIndexKey = "CURRENT_STAGE_INDEX";
    public const string ChallengeStagesKey = "CHALLENGE_STAGES";

    public const string ChallengeableMapIndexKey = "CHALLENGEABLE_MAP_INDEX";
    public const string ChallengeableStageIndexKey = "CHALLENGEABLE_STAGE_INDEX";

    public const string ObtainMaskKey = "OBTAIN_MASK";
    public const string ObtainMaskLengthKey = "OBTAIN_MASK_LENGTH";
    public const string ObtainMaskUseIndexKey = "OBTAIN_MASK_USE_INDEX";

    public const string ObtainPetDataKey = "OBTAIN_PET_DATA";
    public const string ObtainPetLengthKey = "OBTAIN_PET_LENGTH";
    public const string ObtainPetUseIndexKey = "OBTAIN_PET_USE_INDEX";

    public const string DamageLevelKey = "DAMAGE_LEVEL";
    public const string AttackSpeedLevelKey = "ATTACK_SPEED_LEVEL";
    public const string CriticalRateLevelKey = "CRITICAL_RATE_LEVEL";
    public const string CriticalDamageLevelKey = "CRITICAL_DAMAGE_LEVEL";
    public const string CoinPlusLevelKey = "COIN_PLUS_LEVEL";
    public const string ResetNeedCoinKey = "RESET_NEED_COIN";
    public const string ResetCountKey = "RESET_COUNT";
    public const string UnlockLevelKey = "UNLOCK_LEVEL";

    public const string UseSkillKey = "USE_SKILL";
    public const string UseSkillIndexKey = "USE_SKILL_INDEX";
    /// <summary>
    /// SkillSlotLimit, BoxSlotLimit, PercentFull, RetryLimit and ScaleFactor sit among the keys but
    /// are numbers, not key names.
    /// </summary>
    public const int SkillSlotLimit = 5;

    public const string ConstSkillLevelKey = "CONST_SKILL_LEVEL";

    public const string CouponKey = "COUPON";

    public const string StoryScoreKey = "STORY_SCORE";
    public const string ChallengeRankKey = "CHALLENGE_RANK";
    public const string StoryRankKey = "STORY_RANK";

    public const float ScaleFactor = 0.8f;

    /// <summary>
    /// This statement declares two constants, as do several lines below. Each name is still a
    /// separate constant.
    /// </summary>
    public const string SoundOnKey = "SOUND_ON", VibrateOnKey = "VIBRATE_ON";

    public const string SkillDataKey = "SKILL_DATA";
    public const string SkillUnlockLevelKey = "SKILL_UNLOCK_LEVEL";

    public const string BuyCashKey = "BUY_CASH";

    public const string ChallengeCurrentLevelKey = "CHALLENGE_CURRENT_LEVEL";
    public const string ChallengeBestLevelKey = "CHALLENGE_BEST_LEVEL";
    /// <summary>
    /// Being const, PercentFull (100) and RetryLimit (4) are copied into the code that uses them,
    /// so changing either value means recompiling that code.
    /// </summary>
    public const int PercentFull = 100;
    public const int RetryLimit = 4;

    public const string CurrentExpKey = "CURRENT_EXP";

    /// <summary>
    /// Of these four, TutorialMainKey is the one whose value ends with an underscore.
    /// </summary>
    public const string TutorialGetPointKey = "TUTORIAL_GET_POINT", TutorialGetSkillKey = "TUTORIAL_GET_SKILL", TutorialMainKey = "TUITORIAL_MAIN_", TutorialMenuHelpKey = "TUITORIAL_MENU_HELP";

    public const string ObtainBoxKey = "OBTAIN_BOX";
    public const int BoxSlotLimit = 5;

    public const string SumOpenBoxCountKey = "SUM_OPEN_BOX_COUNT";
    public const string BoxChallengeLevelKey = "BOX_CHALLENGE_LEVEL";
    public const string BoxLevelKey = "BOX_LEVEL", BoxGradeKey = "BOX_GRADE";
    public const string BoxOpenTimeKey = "BOX_OPEN_TIME";
}
