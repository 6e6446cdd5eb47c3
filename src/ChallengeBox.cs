/*
 * Manages challenge boxes held in a fixed set of static slots, keeping each box's grade, challenge
 * level and open time in PlayerPrefs under keys suffixed with its slot index. Each instance
 * carries only its slot index, so every property reads PlayerPrefs again. Boxes are created by a
 * weighted random roll (Add) or at a given grade in one fixed slot (AddByCash). Status and rewards
 * are derived from the stored open time, the game's elapsed time and the grade's SpriteRecord.
 * Load must run before any reward is read, and LoadMember rebuilds the slots from the text that
 * SlotSummary produces.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 챌린지 보관함
/// </summary>
public class ChallengeBox
{
    /// <summary>
    /// Live instances per slot; a null entry and an entry whose stored grade is -1 both count as
    /// empty.
    /// </summary>
    private static ChallengeBox[] boxes = new ChallengeBox[6];

    /// <summary>
    /// Indexed by challenge level and filled by Load; RewardExp and RewardCoin throw if read before
    /// Load runs.
    /// </summary>
    private static long[] expRewards;
    private static long[] coinRewards;

    public int SlotIndex; // 인덱스

    /// <summary>
    /// Every construction overwrites all three PlayerPrefs keys for the slot, so a new box fully
    /// replaces whatever the slot held.
    /// </summary>
    private ChallengeBox(int slotIndex, int grade, int challengeLevel, int openTime = -1)
    {
        this.SlotIndex = slotIndex;
        PlayerPrefs.SetInt("BOX_GRADE" + slotIndex, grade);
        PlayerPrefs.SetInt("BOX_CHALLENGE_LEVEL" + slotIndex, challengeLevel);
        PlayerPrefs.SetInt("BOX_OPEN_TIME" + slotIndex, openTime);
    }

    #region Get
    public void OpenStart()
    {
        // Storing one second before now makes RemainingTime OpenSeconds - 1, so Status moves from
        // READY to OPENING at once. For example, with OpenSeconds 600 and ElapsedTime 100 the
        // stored time is 99, giving 599 remaining.
        PlayerPrefs.SetInt("BOX_OPEN_TIME" + SlotIndex, GameManager.Instance.ElapsedTime - 1);
    }


    public static ChallengeBox Add(int challengeLevel)
    {
        // 일반 챌린지 가챠
        int index = FreeSlotIndex;
        int grade = 0;
        // 빈칸이 있는지 찾기
        if (index == -1)
            return null;

        // Scans from the highest grade down and takes the first whose Weight is at least the roll.
        // For example, a roll of 0.25 picks grade 2 if its Weight is 0.3 and no higher grade's
        // Weight reaches 0.25. If no grade matches, grade stays 0.
        float roll = UnityEngine.Random.Range(0f, 1f);
        for (int i = SpriteRecord.Count - 1; i >= 0; i--)
        {
            if (roll <= SpriteRecord.GetAt(i).Weight)
            {
                grade = i;
                break;
            }
        }

        // The counter only grows here; paid boxes from AddByCash do not increase it.
        TotalOpenCount++;

        boxes[index] = new ChallengeBox(index, grade, challengeLevel);
        return boxes[index];
    }


    public static ChallengeBox AddByCash(int challengeLevel, int grade)
    {
        // 프리미엄 챌린지 가챠
        if (grade == 4)
        {
            // A requested grade of 4 is stored as grade 2.
            grade = 2;
        }

        const int cashSlot = 5;
        // Ignores FreeSlotIndex and always writes slot 5, replacing any box already there.
        boxes[cashSlot] = new ChallengeBox(cashSlot, grade, challengeLevel);

        return boxes[cashSlot];
    }

    public void Remove()
    {
        // The instance stays in the boxes array, but a grade of -1 makes FreeSlotIndex treat the
        // slot as free and makes Status report EMPTY.
        PlayerPrefs.SetInt("BOX_CHALLENGE_LEVEL" + SlotIndex, -1);
        PlayerPrefs.SetInt("BOX_GRADE" + SlotIndex, -1);
        PlayerPrefs.SetInt("BOX_OPEN_TIME" + SlotIndex, -1);
    }
    #endregion

    #region Property
    #region 기본 정보
    public int TimeTier
    { // 챌린지 단수
        // Integer division gives one tier per 600 seconds remaining: 1250 seconds gives 1250 / 600
        // + 1 = 3.
        get { return RemainingTime / 600 + 1; }
    }

    public int Grade
    { // 보관함 등급
        get { return PlayerPrefs.GetInt("BOX_GRADE" + SlotIndex, -1); }
    }

    public int ChallengeLevel
    { // 보관함 챌린지 레벨
        get { return PlayerPrefs.GetInt("BOX_CHALLENGE_LEVEL" + SlotIndex, -1); }
    }

    public int OpenTime
    { // 보관함 개방 시간
        get { return PlayerPrefs.GetInt("BOX_OPEN_TIME" + SlotIndex, -1); }
    }

    public SpriteRecord GradeData
    {
        get { return SpriteRecord.GetAt(Grade); }
    }
    #endregion

    #region 파생 정보
    public int RemainingTime
    {
        get
        {
            // -1 means opening never started, so the full duration remains.
            if (OpenTime == -1)
                return GradeData.OpenSeconds;

            return GradeData.OpenSeconds - (GameManager.Instance.ElapsedTime - OpenTime);
        }
    }

    public BoxStatus Status
    { // 챌린지 생성 상태
        get
        {
            if (Grade == -1)
                return BoxStatus.EMPTY;

            int i = RemainingTime;
            // Only an unstarted box keeps its full OpenSeconds remaining, because OpenStart
            // backdates the start by one second.
            if (i == GradeData.OpenSeconds)
                return BoxStatus.READY;

            if (i > 0)
                return BoxStatus.OPENING;

            return BoxStatus.OPENED;
        }
    }

    public long RewardCoin
    {
        // The challenge level indexes the table loaded by Load, and the grade's rate scales the
        // value.
        get { return coinRewards[ChallengeLevel] * GradeData.RewardRate; }
    }

    public long RewardExp
    {
        get { return expRewards[ChallengeLevel] * GradeData.RewardRate; }
    }

    public int RewardCash
    {
        get { return GradeData.RewardCash; }
    }

    private static int TotalOpenCount
    {
        get { return UnityEngine.PlayerPrefs.GetInt("SUM_OPEN_BOX_COUNT", 0); }
        set { UnityEngine.PlayerPrefs.SetInt("SUM_OPEN_BOX_COUNT", value); }
    }

    public string LevelInfo
    {     // 현재 챌린지 정보
        get { return InfoByLevel(ChallengeLevel, Grade); }
    }
    #endregion
    #endregion

    #region Text Method
    /// <summary>
    /// Builds Unity rich text that lists the min–max stat ranges for the level from LevelEntry,
    /// inside grey color tags. It ends with a line in red that places count between localized
    /// strings 40 and 41. LevelInfo passes the box's grade as count.
    /// </summary>
    public static string InfoByLevel(int level, int count)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("[ " + LocalizeManager.instance.GetString(37) + " Lv.").Append(level).Append(" ], [ " + LocalizeManager.instance.GetString(38) + " ], [ " + LocalizeManager.instance.GetString(39) + " ]").AppendLine();
        builder.Append("<color=#777>");
        builder.Append("+").AppendLine();

        builder.Append("{ [" + LocalizeManager.instance.GetString(26) + " x");
        builder.Append(LevelEntry.MinDamageByChallengeLevel(level).ToString("N2"));
        builder.Append(" ~ ").Append(LevelEntry.MaxDamageByChallengeLevel(level).ToString("N2")).Append("], ");

        builder.Append("[" + LocalizeManager.instance.GetString(29) + " x");
        builder.Append(LevelEntry.MinCriDamageChallengeLevel(level).ToString("N2"));
        builder.Append(" ~ ").Append(LevelEntry.MaxCriDamageByChallengeLevel(level).ToString("N2")).Append("], ");
        builder.AppendLine();

        builder.Append("[" + LocalizeManager.instance.GetString(28) + " ");
        builder.Append(LevelEntry.MinCriRateChallengeLevel(level).ToString("P1"));
        builder.Append(" ~ ").Append(LevelEntry.MaxCriRateByChallengeLevel(level).ToString("P1")).Append("], ");

        builder.Append("[" + LocalizeManager.instance.GetString(30) + " x");
        builder.Append(LevelEntry.MinCoinRateChallengeLevel(level).ToString("N2"));
        builder.Append(" ~ ").Append(LevelEntry.MaxCoinRateByChallengeLevel(level).ToString("N2")).Append("], ");
        builder.AppendLine();

        builder.Append("[" + LocalizeManager.instance.GetString(42) + " x");
        builder.Append(LevelEntry.MinExpRateChallengeLevel(level).ToString("N2"));
        builder.Append(" ~ ").Append(LevelEntry.MaxExpRateByChallengeLevel(level).ToString("N2")).Append("], ");

        builder.Append("[" + LocalizeManager.instance.GetString(43) + " x");
        builder.Append(LevelEntry.MinMoveSpeedChallengeLevel(level).ToString("N2"));
        builder.Append(" ~ ").Append(LevelEntry.MaxMoveSpeedByChallengeLevel(level).ToString("N2")).Append("] }");
        builder.AppendLine();
        builder.Append("</color>");

        builder.Append("<color=#da3610> " + LocalizeManager.instance.GetString(40)).Append(count).Append(LocalizeManager.instance.GetString(41) + "</color>");

        return builder.ToString();
    }
    #endregion

    #region Loading and Saving
    /// <summary>
    /// Writes one "grade,level,openTime" line per slot, in the format LoadMember parses.
    /// </summary>
    public static string SlotSummary
    {
        get
        {
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < GameStorageKeys.BoxSlotLimit; i++)
            {
                // A slot that was never loaded or made is empty, as FreeSlotIndex takes it.
                builder.Append(GetAt(i) == null ? "-1,-1,-1" + System.Environment.NewLine : GetAt(i).ToString());
            }

            return builder.ToString();
        }
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(Grade);
        builder.Append(",");
        builder.Append(ChallengeLevel);
        builder.Append(",");
        builder.Append(OpenTime);
        builder.AppendLine();

        return builder.ToString();
    }

    public static void Load(string data)
    {
        // 저장되어 있던 문자열을 로드
        string[] lines = data.Split('\n');
        string[] columns;

        // The first line holds the row count. Row r holds tab-separated exp and coin values and is
        // stored at index r - 1, which is the challenge level used for rewards.
        int rowCount = int.Parse(lines[0]);
        expRewards = new long[rowCount];
        coinRewards = new long[rowCount];
        for (int row = 1; row <= rowCount; row++)
        {
            columns = lines[row].Split('\t');
            expRewards[row - 1] = long.Parse(columns[0]);
            coinRewards[row - 1] = long.Parse(columns[1]);
        }
    }

    public static void LoadMember(string data)
    {
        // 저장되어 있던 문자열을 로드
        string[] lines = data.Split('\n');
        string[] columns;

        for (int i = 0; i < lines.Length; i++)
        {
            // Reading stops at the first empty line, so the trailing newline from SlotSummary ends
            // the loop. Slots past that line keep their previous instances.
            if (lines[i].Equals(string.Empty))
                break;

            columns = lines[i].Split(',');
            // The line number becomes the slot index, and the constructor writes the parsed values
            // back into PlayerPrefs.
            boxes[i] = new ChallengeBox(i,
                int.Parse(columns[0]),
                int.Parse(columns[1]),
                int.Parse(columns[2]));
        }
    }

    public static int FreeSlotIndex
    {
        get
        {
            int result = -1;

            for (int i = 0; i < GameStorageKeys.BoxSlotLimit; i++)
            {
                // Returns the lowest-index empty slot, or -1 when every slot up to BoxSlotLimit
                // holds a box, and Add then returns null.
                if (GetAt(i) == null || GetAt(i).Grade == -1)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
    }

    public static ChallengeBox GetAt(int index)
    {
        return boxes[index];
    }
    #endregion
}
