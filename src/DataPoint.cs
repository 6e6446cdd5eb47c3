/*
 * Keeps five upgrade levels in PlayerPrefs and turns each level into a stat value by indexing a
 * per-stat table that is loaded from newline-separated text. The Load methods must run before any
 * Current value, last-level check, level setter or description is used. Those members read the
 * static arrays or their Length, and the arrays stay null until loaded. Level getters default to
 * 0, and setters cap the stored level at the last index of the matching table. ResetPoint zeroes
 * every level and counts the reset.
 */
using UnityEngine;

public class DataPoint : MonoBehaviour
{
    /// <summary>
    /// The saved level is read from PlayerPrefs on every get, so it persists across sessions.
    /// Mathf.Min caps a new value at the table's last index, so with a 10-entry table, setting 12
    /// stores 9.
    /// </summary>
    public static int

    AttackSpeedLevel
    {
        get
        {
            return PlayerPrefs.GetInt("ATTACK_SPEED_LEVEL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ATTACK_SPEED_LEVEL", Mathf.Min(value, attackSpeed.Length - 1));
        }
    }
    public static int CoinPlusLevel
    {
        get
        {
            return PlayerPrefs.GetInt("COIN_PLUS_LEVEL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("COIN_PLUS_LEVEL", Mathf.Min(value, coinPlus.Length - 1));
        }
    }
    public static int DamageLevel
    {
        get
        {
            return PlayerPrefs.GetInt("DAMAGE_LEVEL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DAMAGE_LEVEL", Mathf.Min(value, damage.Length - 1));
        }
    }
    public static int CriticalRateLevel
    {
        get
        {
            return PlayerPrefs.GetInt("CRITICAL_RATE_LEVEL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CRITICAL_RATE_LEVEL", Mathf.Min(value, criRate.Length - 1));
        }
    }
    public static int CriticalDamageLevel
    {
        get
        {
            return PlayerPrefs.GetInt("CRITICAL_DAMAGE_LEVEL", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CRITICAL_DAMAGE_LEVEL", Mathf.Min(value, criDamage.Length - 1));
        }
    }

    /// <summary>
    /// Looks up the stat for the stored level. Both the level and the value are read fresh on each
    /// call, so they reflect any setter call or reload right away.
    /// </summary>
    public static float CurrentAttackSpeed
    {
        get
        {
            return attackSpeed[AttackSpeedLevel];
        }
    }
    public static float CurrentCoinPlus
    {
        get
        {
            return coinPlus[CoinPlusLevel];
        }
    }
    public static long CurrentDamage
    {
        get
        {
            return damage[DamageLevel];
        }
    }
    public static float CurrentCriticalRate
    {
        get
        {
            return criRate[CriticalRateLevel];
        }
    }
    public static float CurrentCriticalDamage
    {
        get
        {
            return criDamage[CriticalDamageLevel];
        }
    }

    /// <summary>
    /// Adds up the five stored levels. ResetPoint uses it to tell whether there is anything to
    /// reset, and ResetCost derives the price from it.
    /// </summary>
    public static int TotalLevel
    {
        get
        {
            int i = 0;
            i += AttackSpeedLevel;
            i += CoinPlusLevel;
            i += DamageLevel;
            i += CriticalRateLevel;
            i += CriticalDamageLevel;
            return i;
        }
    }
    public static int ResetCount
    {
        get
        {
            return PlayerPrefs.GetInt("RESET_COUNT", 0);
        }
        set
        {
            // Unlike the level setters, this value is stored without any cap.
            PlayerPrefs.SetInt("RESET_COUNT", value);
        }
    }

    public static bool IsAttackSpeedLastLevel
    {
        get
        {
            // True when the level is the table's last index, for example level 9 with 10 entries.
            // The descriptions use it to decide whether a next value exists to show.
            return AttackSpeedLevel + 1 == attackSpeed.Length;
        }
    }
    public static bool IsCriticalDamageLastLevel
    {
        get
        {
            return CriticalDamageLevel + 1 == criDamage.Length;
        }
    }
    public static int ResetCost
    {
        get
        {
            // Integer division makes the cost rise by one for every five total levels. Totals 0 to
            // 4 cost 1, and a total of 12 costs 12 / 5 + 1 = 3.
            return TotalLevel / 5 + 1;
        }
    }
    /**
        Load items
    */
    private static float[] attackSpeed;
    public static void LoadAttackSpeed(string data)
    {
        // The first line holds the count N, and the next N lines hold one value each. For example,
        // "3\n0.1\n0.2\n0.3" becomes [0.1, 0.2, 0.3]. Lines after the Nth are ignored, and too few
        // lines throw when indexed. Each call replaces the whole array.
        string[] token = data.Split('\n');
        int length = int.Parse(token[0]);
        attackSpeed = new float[length];
        for (int i = 1; i <= length; i++)
        {
            // Invariant culture makes '.' the decimal separator whatever the device locale.
            attackSpeed[i - 1] = float.Parse(token[i], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    public static bool IsCoinPlusLastLevel
    {
        get
        {
            return CoinPlusLevel + 1 == coinPlus.Length;
        }
    }
    private static float[] coinPlus;
    public static void LoadCoinPlus(string data)
    {
        string[] token = data.Split('\n');
        int length = int.Parse(token[0]);
        coinPlus = new float[length];
        for (int i = 1; i <= length; i++)
        {
            coinPlus[i - 1] = float.Parse(token[i], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    public static bool IsDamageLastLevel
    {
        get
        {
            return DamageLevel + 1 == damage.Length;
        }
    }
    private static long[] damage = null;
    public static void LoadDamage(string data)
    {
        string[] token = data.Split('\n');
        int length = int.Parse(token[0]);
        damage = new long[length];
        for (int i = 1; i <= length; i++)
        {
            // Damage entries are whole numbers parsed as long, and no culture argument is passed.
            damage[i - 1] = long.Parse(token[i]);
        }
    }
    public static bool IsCriticalRateLastLevel
    {
        get
        {
            return CriticalRateLevel + 1 == criRate.Length;
        }
    }
    private static float[] criRate;
    public static void LoadCriRate(string data)
    {
        string[] token = data.Split('\n');
        int length = int.Parse(token[0]);
        criRate = new float[length];
        for (int i = 1; i <= length; i++)
        {
            criRate[i - 1] = float.Parse(token[i], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    private static float[] criDamage;
    public static void LoadCriDamage(string data)
    {
        string[] token = data.Split('\n');
        int length = int.Parse(token[0]);
        criDamage = new float[length];
        for (int i = 1; i <= length; i++)
        {
            criDamage[i - 1] = float.Parse(token[i], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    /**
        Item explain
    */
    public static string AttackSpeedDescription
    {
        get
        {
            System.Text.StringBuilder Info = new System.Text.StringBuilder();
            // The first line is the localized label, " Lv." and the stored level. The second line
            // shows the current value.
            Info.Append(LocalizeManager.instance.GetString(25) + " Lv.");
            Info.Append(AttackSpeedLevel);
            Info.AppendLine();
            // "P0" multiplies by 100 and shows no decimals, so 0.25 appears as 25 percent in the
            // current culture's format.
            Info.Append(CurrentAttackSpeed.ToString("P0"));
            // At the last level, localized string 35 is appended in place of a next value.
            // Otherwise the arrow and the value at level + 1 follow, an index that exists only
            // because this check failed.
            if (IsAttackSpeedLastLevel)
            {
                Info.Append(LocalizeManager.instance.GetString(35));
            }
            else
            {
				Info.Append(" ▶ ");
                Info.Append(attackSpeed[AttackSpeedLevel + 1].ToString("P0"));
            }
            return Info.ToString();
        }
    }
    public static string CoinPlusDescription
    {
        get
        {
            System.Text.StringBuilder Info = new System.Text.StringBuilder();
            Info.Append(LocalizeManager.instance.GetString(30) + " Lv.");
            Info.Append(CoinPlusLevel);
            Info.AppendLine();
            Info.Append(CurrentCoinPlus.ToString("P0"));
            if (IsCoinPlusLastLevel)
            {
                Info.Append(LocalizeManager.instance.GetString(35));
            }
            else
            {
				Info.Append(" ▶ ");
                Info.Append(coinPlus[CoinPlusLevel + 1].ToString("P0"));
            }
            return Info.ToString();
        }
    }
    public static string DamageDescription
    {
        get
        {
            System.Text.StringBuilder Info = new System.Text.StringBuilder();
            Info.Append(LocalizeManager.instance.GetString(26) + " Lv.");
            Info.Append(DamageLevel);
            Info.AppendLine();
            // Damage is a whole number, so "N0" shows it with group separators and no decimals,
            // for example 1234567 with thousands grouping.
            Info.Append(CurrentDamage.ToString("N0"));
            if (IsDamageLastLevel)
            {
                Info.Append(LocalizeManager.instance.GetString(35));
            }
            else
            {
				Info.Append(" ▶ ");
                Info.Append(damage[DamageLevel + 1].ToString("N0"));
            }
            return Info.ToString();
        }
    }
    public static string CriticalRateDescription
    {
        get
        {
            System.Text.StringBuilder Info = new System.Text.StringBuilder();
            Info.Append(LocalizeManager.instance.GetString(28) + " Lv.");
            Info.Append(CriticalRateLevel);
            Info.AppendLine();
            Info.Append(CurrentCriticalRate.ToString("P0"));
            if (IsCriticalRateLastLevel)
            {
                Info.Append(LocalizeManager.instance.GetString(35));
            }
            else
            {
				Info.Append(" ▶ ");
                Info.Append(criRate[CriticalRateLevel + 1].ToString("P0"));
            }
            return Info.ToString();
        }
    }
    public static string CriticalDamageDescription
    {
        get
        {
            System.Text.StringBuilder Info = new System.Text.StringBuilder();
            Info.Append(LocalizeManager.instance.GetString(29) + " Lv.");
            Info.Append(CriticalDamageLevel);
            Info.AppendLine();
            Info.Append(CurrentCriticalDamage.ToString("P0"));
            if (IsCriticalDamageLastLevel)
            {
                Info.Append(LocalizeManager.instance.GetString(35));
            }
            else
            {
				Info.Append(" ▶ ");
                Info.Append(criDamage[CriticalDamageLevel + 1].ToString("P0"));
            }
            return Info.ToString();
        }
    }
    public static void ResetPoint()
    {
        // The total is taken before anything changes. With all levels at 0 the method returns
        // early, so ResetCount is not increased.
        int level = TotalLevel;
        if (level == 0)
        {
            return;
        }
        // The count goes up once per reset that actually changes levels. ResetCost is not read or
        // charged here, so any payment is left to the caller.
        ResetCount += 1;
        // The setters write 0 straight to PlayerPrefs, and the Current values then read index 0 of
        // each table.
        AttackSpeedLevel = 0;
        CoinPlusLevel = 0;
        DamageLevel = 0;
        CriticalRateLevel = 0;
        CriticalDamageLevel = 0;
    }
}
