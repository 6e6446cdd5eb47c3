/*
 * Keeps the player's masks in a static list; each mask has a grade, an upgrade count and price,
 * and up to six stat multipliers, where a value of exactly 1 marks a stat the mask does not have.
 * Load rebuilds the list from tab-separated lines, one mask per line, and Summary writes it back
 * through ToString in the same column order, so the two must change together. AddByMaskGrade rolls
 * new masks from LevelEntry ranges, Reset rerolls one in place and Upgrade raises its active
 * stats. The equipped mask's index lives in PlayerPrefs apart from the list, so RemoveAt shifts it
 * to keep it on the same mask.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class Mask {

	private int maskId;
	private int upgradeCount;
	private long upgradePrice;

	/// <summary>
	/// Stat multipliers; 1 is the neutral value that Upgrade and Info treat as an option the mask
	/// does not have.
	/// </summary>
	private float potency;
	private float damage;
	private float criticalRate;				//	치명타 확률
	private float criticalDamage;
	private float coinRate;
	private float moveSpeed;
	private float expRate;
	private readonly LevelEntry definition;

	private readonly int grade;

	private static List<Mask>					masks;
	/// <summary>
	/// Base upgrade price per grade, indexed by grade, so grade must lie in 0 to 3; Upgrade doubles
	/// it and Reset restores it.
	/// </summary>
	private readonly int[]						prices			= {10000, 50000, 200000, 1000000};
	/// <summary>
	/// Indexed by grade like prices, giving the label and colour shown for grades 0 to 3.
	/// </summary>
	private static readonly string[]			gradeTexts		= new[]{"B", "A", "S", "S+"};
	private static readonly Color[]				gradeColors		= {Color.gray, Color.yellow, Color.green, Color.magenta};
	/// <summary>
	/// Index of the last column in a saved line; columns are read relative to it, so move speed
	/// sits at index 10 and a full line has eleven fields.
	/// </summary>
	private const int							FieldCount		= 10;
	private const int							ExtraFieldCount	= 2;
	/// <summary>
	/// Each upgrade multiplies active stats by 1.05, the same 5% that Info's footer shows.
	/// </summary>
	private const float							UpgradeFactor	= 1.05f;

	/// <summary>
	/// Index into the list of the equipped mask, kept in PlayerPrefs so it outlives the list; -1
	/// means nothing is equipped.
	/// </summary>
	public static int UsedIndex {
		get { return PlayerPrefs.GetInt("OBTAIN_MASK_USE_INDEX", -1); }
		set { PlayerPrefs.SetInt("OBTAIN_MASK_USE_INDEX", value); }
	}

	/// <summary>
	/// Options must hold six values in the order damage, critical damage, critical rate, coin, exp,
	/// move speed, which differs from the saved column order; the upgrade count starts at zero and
	/// the price at the grade's base.
	/// </summary>
	private Mask(int gradeValue, int id, float potencyValue, float[] options) {
		maskId = id;
		upgradePrice = prices[gradeValue];
		potency = potencyValue;
		damage = options[0];
		criticalDamage = options[1];
		criticalRate = options[2];
		coinRate = options[3];
		expRate = options[4];
		moveSpeed = options[5];
		grade = gradeValue;

		definition	= LevelEntry.GetAt(maskId);
	}

	/// <summary>
	/// Reads the columns in the order ToString writes them: id, grade, upgrade count, price,
	/// damage, potency, critical rate, critical damage, coin, exp, move speed.
	/// </summary>
	private Mask(string line) {
		var fields = line.Split('\t');

		maskId = int.Parse(fields[0]);
		grade = int.Parse(fields[1]);

		upgradeCount = int.Parse(fields[FieldCount-8]);
		upgradePrice = long.Parse(fields[FieldCount-7]);

		damage = float.Parse(fields[FieldCount-6]);
		potency = float.Parse(fields[FieldCount-5]);
		criticalRate = float.Parse(fields[FieldCount-4]);
		criticalDamage = float.Parse(fields[FieldCount-3]);
		coinRate = float.Parse(fields[FieldCount-2]);


		// Lines with only nine columns have no exp or move speed, and both take the neutral 1.
		if (fields.Length > FieldCount-1) {
			expRate = float.Parse(fields[FieldCount-1]);
			moveSpeed = float.Parse(fields[FieldCount]);
		} else {
			expRate = 1f;
			moveSpeed = 1f;
		}
		definition		= LevelEntry.GetAt(maskId);
	}

	public int Grade {
		get { return grade; }
	}

	public static Mask Get(int index) {
		return masks[index];
	}

	/// <summary>
	/// Keeps UsedIndex on the same mask after the list shifts: with mask 5 equipped, removing index
	/// 2 moves it to 4, while removing the equipped mask unequips.
	/// </summary>
	public static void RemoveAt(int index) {
		if (index == UsedIndex) {
			Release();
		} else if (index < UsedIndex) {
			UsedIndex--;
		}
		masks.RemoveAt(index);
	}

	/// <summary>
	/// Replaces the whole list, and an empty string leaves it empty. Reading stops at the first
	/// empty line, which absorbs the newline Summary leaves after the last mask.
	/// </summary>
	public static void Load(string data, int usedIndex) {
		masks = new List<Mask>();

		if (data.Equals(string.Empty))
			return;

		var lines	= data.Split('\n');

		for (int i = 0 ; i < lines.Length ; i++) {
			if (lines[i].Equals(string.Empty))
				break;

			masks.Add(new Mask(lines[i]));
		}

		// The index is stored without checking it against the loaded count; -1 unequips.
		if (usedIndex != -1)
			Use(usedIndex);
		else
			Release();
	}

	/// <summary>
	/// The mask entry is picked at random. Potency moves from MinRatio toward MaxRatio by one
	/// percent of the span per level: with ratios 1 and 2 at level 9 it is 1 + 1 × 10 × 0.01 = 1.1.
	/// </summary>
	public static Mask AddByMaskGrade(int gradeValue, int level) {
		var id			= Random.Range(0, LevelEntry.EntryCount);
		var entry		= LevelEntry.GetAt(id);

		float potencyValue = entry.MinRatio + (entry.MaxRatio - entry.MinRatio) * (level + 1) * 0.01f;

		// All six stats are rolled, but only gradeValue of them are kept below.
		var rolled = new float[]{
			Random.Range(LevelEntry.MinDamageByChallengeLevel				(level), LevelEntry.MaxDamageByChallengeLevel		(level)),
			Random.Range(LevelEntry.MinCriDamageChallengeLevel					(level), LevelEntry.MaxCriDamageByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinCriRateChallengeLevel				(level), LevelEntry.MaxCriRateByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinCoinRateChallengeLevel					(level), LevelEntry.MaxCoinRateByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinExpRateChallengeLevel				(level), LevelEntry.MaxExpRateByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinMoveSpeedChallengeLevel				(level), LevelEntry.MaxMoveSpeedByChallengeLevel	(level))
		};

		var options = new[]{1f, 1f, 1f, 1f, 1f, 1f};

		// Picks gradeValue distinct slots by retrying until it lands on one still at 1, and the
		// rest stay neutral; since prices covers only grades 0 to 3, at most three stats become
		// active.
		for (var i = 0 ; i < gradeValue ; i++) {
			int slot;

			do {
				slot	= Random.Range(0, rolled.Length);
			} while (options[slot] != 1.0f);

			options[slot]	= rolled[slot];
		}

		var mask	= new Mask(gradeValue, id, potencyValue, options);
		masks.Add(mask);
		return mask;
	}

	/// <summary>
	/// Rerolls this mask in place with the same entry and grade. The level comes from the current
	/// potency and upgrade count, so it must be read before they are reset.
	/// </summary>
	public void Reset() {
		var id						= MaskId;
		var entry					= LevelEntry.GetAt(id);

		var level					= entry.GetMaskLevel(potency, UpgradeCount);
		Debug.Log("Level : "+level);


		// Upgrades are dropped: the count returns to zero and the price to the grade's base.
		upgradeCount				= 0;
		upgradePrice				= prices[Grade];

		var optionCount				= grade;
		var potencyValue			= entry.MinRatio + (entry.MaxRatio - entry.MinRatio) * (level + 1) * 0.01f;

		var rolled = new[]{
			Random.Range(LevelEntry.MinDamageByChallengeLevel			(level), LevelEntry.MaxDamageByChallengeLevel		(level)),
			Random.Range(LevelEntry.MinCriDamageChallengeLevel			(level), LevelEntry.MaxCriDamageByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinCriRateChallengeLevel			(level), LevelEntry.MaxCriRateByChallengeLevel		(level)),
			Random.Range(LevelEntry.MinCoinRateChallengeLevel			(level), LevelEntry.MaxCoinRateByChallengeLevel	(level)),
			Random.Range(LevelEntry.MinExpRateChallengeLevel			(level), LevelEntry.MaxExpRateByChallengeLevel		(level)),
			Random.Range(LevelEntry.MinMoveSpeedChallengeLevel		(level), LevelEntry.MaxMoveSpeedByChallengeLevel	(level))
		};

		var options = new[]{1f, 1f, 1f, 1f, 1f, 1f};

		for (var i = 0 ; i < optionCount ; i++) {
			int slot;

			do {
				slot	= Random.Range(0, rolled.Length);
			} while (options[slot] != 1.0f);

			options[slot]	= rolled[slot];
		}

		potency					= potencyValue;
		damage					= options[0];
		criticalDamage			= options[1];
		criticalRate			= options[2];
		coinRate				= options[3];
		expRate					= options[4];
		moveSpeed				= options[5];
	}

	/// <summary>
	/// Doubles the price and raises each active stat by 5%: a grade-1 mask costs 50000, then
	/// 100000, then 200000, and a damage of 1.2 becomes 1.26. Critical rate stops at 0.5 and move
	/// speed at 4.
	/// </summary>
	public void Upgrade() {
		upgradeCount++;
		upgradePrice *= 2;

		// A stat at 1 is inactive and stays at 1, so an upgrade never adds an option.
		if (potency != 1.0f)
			potency *= UpgradeFactor;

		if (damage != 1.0f)
			damage *= UpgradeFactor;

		if (criticalRate != 1.0f)
			criticalRate = Mathf.Min(criticalRate * UpgradeFactor, 0.5f);

		if (criticalDamage != 1.0f)
			criticalDamage *= UpgradeFactor;

		if (coinRate != 1.0f)
			coinRate *= UpgradeFactor;

		if (expRate != 1.0f)
			expRate *= UpgradeFactor;

		if (moveSpeed != 1.0f)
			moveSpeed = Mathf.Min(moveSpeed * UpgradeFactor, 4f);
	}

	/// <summary>
	/// Returns null when nothing is equipped; otherwise it uses the stored index as it is.
	/// </summary>
	public static Mask UsedMask() {
		var index = UsedIndex;
		if (index == -1)
			return null;

		return Get(index);
	}

	public static void Release() {
		UsedIndex = -1;
	}

	public static void Use(int index) {
		UsedIndex		= index;
	}

	public static void ChangeOptionAt(int index) {
		masks[index].Reset();
	}

	public static void UpgradeAt(int index) {
		masks[index].Upgrade();
	}

	public static void InfoAt(int index) {
		masks[index].Info();
	}

	/// <summary>
	/// Writes every mask as one line, each followed by a newline, in the format Load reads back.
	/// </summary>
	public static string Summary {
		get {
			var builder = new StringBuilder();

			for (var i = 0 ; i < masks.Count ; i++) {
				builder.Append(masks[i]);
				builder.AppendLine();
			}
			return builder.ToString();
		}
	}

	// 게터 세터
	public int MaskId {
		get { return maskId; }
	}

	public int UpgradeCount {
		get { return upgradeCount; }
	}

	public long UpgradePrice {
		get { return upgradePrice; }
	}

	public float Potency {
		get { return potency; }
	}

	public float Damage {
		get { return damage; }
	}

	public float CriticalRate {
		get { return criticalRate; }
	}

	public float CriticalDamage {
		get { return criticalDamage; }
	}

	public float CoinRate {
		get { return coinRate; }
	}

	public float MoveSpeed {
		get { return moveSpeed; }
	}

	public float ExpRate {
		get { return expRate; }
	}

	public Color GradeColor() {
		return gradeColors[grade];
	}

	public string GradeText() {
		return gradeTexts[grade];
	}

	/// <summary>
	/// Lists only active stats, each as a multiplier with two decimals, except critical rate, which
	/// is shown as a percentage.
	/// </summary>
	public string Info() {
		var builder = new StringBuilder();

		if (potency != 1.0f) {
			builder.Append(Definition.Label);
			builder.Append(" : x");
			builder.Append(potency.ToString("N2"));
		}

		if (damage != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(26)+" : x");
			builder.Append(damage.ToString("N2"));
		}

		if (criticalDamage != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(29)+" : x");
			builder.Append(criticalDamage.ToString("N2"));
		}

		if (criticalRate != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(28)+" : x");
			builder.Append(criticalRate.ToString("P0"));
		}

		if (coinRate != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(30)+" : x");
			builder.Append(coinRate.ToString("N2"));
		}

		if (expRate != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(42)+" : x");
			builder.Append(expRate.ToString("N2"));
		}

		if (moveSpeed != 1.0f) {
			builder.AppendLine();
			builder.Append(LocalizeManager.instance.GetString(43)+" : x");
			builder.Append(moveSpeed.ToString("N2"));
		}

		// A grey footer always follows, showing the 5% gain per upgrade.
		builder.AppendLine();
		builder.AppendLine();
		builder.Append("<color=#999>"+LocalizeManager.instance.GetString(17)+" " + " +");
		builder.Append(0.05f.ToString("P0"));
		builder.Append(" </color>");

		return builder.ToString();
	}

	/// <summary>
	/// Column order must match the parsing constructor; the first column, the definition's Id, is
	/// read back there as the mask id.
	/// </summary>
	public override string ToString() {
		var builder = new StringBuilder();

		builder.Append(definition.Id);
		builder.Append('\t');
		builder.Append(grade);
		builder.Append('\t');
		builder.Append(upgradeCount);
		builder.Append('\t');
		builder.Append(upgradePrice);
		builder.Append('\t');
		builder.Append(damage);
		builder.Append('\t');
		builder.Append(potency);
		builder.Append('\t');
		builder.Append(criticalRate);
		builder.Append('\t');
		builder.Append(criticalDamage);
		builder.Append('\t');
		builder.Append(coinRate);
		builder.Append('\t');
		builder.Append(expRate);
		builder.Append('\t');
		builder.Append(moveSpeed);

		return builder.ToString();
	}

	public LevelEntry Definition {
		get { return definition; }
	}

	public static int OwnedCount {
		get { return masks.Count; }
	}

	public static int MaxCount {
		get { return 40; }
	}
}
