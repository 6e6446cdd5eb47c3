/*
 * Loads tab-separated rows into a static list of read-only LevelEntry records, each paired with a
 * sprite from the "Sprite/mask" resources. Load must run before the constructor, GetAt, EntryCount
 * or FirstSprite, since they all read the static list or sprite array it fills. Each entry turns a
 * value into a 0–100 mask level between its MinRatio and MaxRatio. Static helpers give lower and
 * upper stat bounds for a challenge level as a band over LevelRecord.RecordCount, clamped to the
 * base and cap constants.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelEntry {
	public readonly int Id;
	public readonly string Name;
	public readonly string Label;
	public readonly string ActiveSkillName = string.Empty;
	public readonly float MinRatio;
	public readonly float MaxRatio;
    public readonly Sprite Icon; 

	/// <summary>
	/// Columns are read in order: id, name, label, skill name, min ratio, max ratio. The invariant
	/// culture makes "1.5" parse the same on any locale.
	/// </summary>
	private LevelEntry(string[] columns)
	{
		Id = int.Parse(columns[0]);
		Name = columns[1];
		Label = columns[2];
		ActiveSkillName = columns[3];
		MinRatio = float.Parse(columns[4], System.Globalization.CultureInfo.InvariantCulture);
		MaxRatio = float.Parse(columns[5], System.Globalization.CultureInfo.InvariantCulture);

        // Sprite 0 is kept for FirstSprite, so the entry with Id 0 gets sprite 1.
        Icon = sprites[Id + 1];
	}

    public static Sprite FirstSprite {get {return sprites[0];}}
	private static List<LevelEntry> entries;
	private static Sprite[] sprites;
    public static int EntryCount {get {return entries.Count;}}

	/// <summary>
	/// Each challenge level multiplies value by 0.9523. For example, value 1.0 at level 2 becomes
	/// about 0.9069. With ratios 0.5 and 1.5 that gives 40.69, which is cast to 40, minus one is
	/// 39, then clamped to 0..100.
	/// </summary>
	public int GetMaskLevel(float value, int challengeLevel) {
		for(int i=0; i<challengeLevel; ++i)
			value *= 0.9523f;

        return Mathf.Clamp(
			(int) ( (value - MinRatio) / (MaxRatio - MinRatio) * 100.0f ) - 1,
            0, 
            100);
	}

	public const float MinCriDamageBase = 1.5f;
	public const float MaxCriDamageCap = 15.0f;
	public const float MinDamageBase = 1.5f;
	public const float MaxDamageCap = 15.0f;

	public const float MinCriRateBase = 0.05f;
	public const float MaxCriRateCap = 0.5f;

	public const float MinExpRateBase = 1.2f;
	public const float MaxExpRateCap = 7.0f;

	public const float MinCoinRateBase = 1.2f;
	public const float MaxCoinRateCap = 7.0f;

	public const float MinMoveSpeedBase = 1.4f;
	public const float MaxMoveSpeedCap = 4.0f;

	/// <summary>
	/// The band runs from challengeLevel-4 to challengeLevel+6 over RecordCount. If RecordCount
	/// were 30, level 10 gives a damage range of 1.5+13.5*6/30=4.2 to 1.5+13.5*16/30=8.7. Low
	/// levels fall back to the base value through Mathf.Max.
	/// </summary>
	private const int LevelSpread = 5;
	public static float MinDamageByChallengeLevel(int challengeLevel) {
		float damageRange = 13.5f; // MaxDamageCap - MinDamageBase
		return Mathf.Max(MinDamageBase, MinDamageBase + damageRange * ((challengeLevel - LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MaxDamageByChallengeLevel(int challengeLevel) {
		float damageRange = 13.5f;
		return Mathf.Min(MaxDamageCap, MinDamageBase + damageRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MinCriDamageChallengeLevel(int challengeLevel) {
		float damageRange = 13.5f; // MaxCriDamageCap - MinCriDamageBase
		return Mathf.Max(MinCriDamageBase, MinCriDamageBase + damageRange * ((challengeLevel - LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MaxCriDamageByChallengeLevel(int challengeLevel) {
		float damageRange = 13.5f;
		return Mathf.Min(MaxCriDamageCap, MinCriDamageBase + damageRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MinCriRateChallengeLevel(int challengeLevel) {
		float criRateRange = 0.45f; // MaxCriRateCap - MinCriRateBase
		return Mathf.Max(MinCriRateBase, MinCriRateBase + criRateRange * ((challengeLevel - LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MaxCriRateByChallengeLevel(int challengeLevel) {
		float criRateRange = 0.45f;
		return Mathf.Min(MaxCriRateCap, MinCriRateBase + criRateRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MinCoinRateChallengeLevel(int challengeLevel) {
		float rateRange = 5.8f; // MaxCoinRateCap - MinCoinRateBase
		return Mathf.Max(MinCoinRateBase, MinCoinRateBase + rateRange * ((challengeLevel - LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MaxCoinRateByChallengeLevel(int challengeLevel) {
		float rateRange = 5.8f;
		return Mathf.Min(MaxCoinRateCap, MinCoinRateBase + rateRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MinExpRateChallengeLevel(int challengeLevel) {
		float rateRange = 5.8f; // MaxExpRateCap - MinExpRateBase
		return Mathf.Max(MinExpRateBase, MinExpRateBase + rateRange * ((challengeLevel - LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MaxExpRateByChallengeLevel(int challengeLevel) {
		float rateRange = 5.8f;
		return Mathf.Min(MaxExpRateCap, MinExpRateBase + rateRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

	public static float MinMoveSpeedChallengeLevel(int challengeLevel) {
		// Only the move-speed helpers derive the range from the constants; the other helpers
		// hard-code it.
		float moveSpeedRange = MaxMoveSpeedCap - MinMoveSpeedBase; // 2.6f
		return Mathf.Max(MinMoveSpeedBase, MinMoveSpeedBase + moveSpeedRange * ((challengeLevel - LevelSpread + 1) / (float)(LevelRecord.RecordCount)));
	}

	public static float MaxMoveSpeedByChallengeLevel(int challengeLevel) {
		float moveSpeedRange = MaxMoveSpeedCap - MinMoveSpeedBase; // 2.6f
		return Mathf.Min(MaxMoveSpeedCap, MinMoveSpeedBase + moveSpeedRange * ((challengeLevel + LevelSpread + 1) / (float)LevelRecord.RecordCount));
	}

    /// <summary>
    /// Each call replaces the previous list. Rows are split on '\n', and reading stops at the first
    /// empty line, so any rows after a blank line are skipped.
    /// </summary>
    public static void Load(string data) 
    {
        string[] lines = data.Split('\n');

        entries = new List<LevelEntry>();

        // Sprites must be loaded before any row is built, because the constructor indexes into
        // this array.
        sprites = Resources.LoadAll<Sprite>("Sprite/mask");
        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i].Equals(string.Empty))
                break;
            string[] columns = lines[i].Split('\t');

            entries.Add(new LevelEntry(columns));
        }

    }

    /// <summary>
    /// The index is the row's position in the loaded data, not its Id.
    /// </summary>
    public static LevelEntry GetAt(int index) 
    {
        return entries[index];
    }

}
