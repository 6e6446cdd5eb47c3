/*
 * Parses a table of challenge levels from tab-separated text and serves the row for the player's
 * current level, with the current and best levels kept in PlayerPrefs. Load must run before any
 * Current property, since each one indexes the static array by the stored level.
 */
using UnityEngine;


public class LevelRecord
{
	private static LevelRecord[] records;

	private readonly long blockHp;
	private readonly int bossHpRate;
	private readonly int boxLimit;
	private readonly int id;
	private readonly int bossIndex;
	readonly int[] spawnCycles = new int[6];

	public static long CurrentBlockHp {
		get {
			return records [CurrentChallengeLevel].blockHp;
		}
	}

	public static int BestChallengeLevel {
		get {
			return PlayerPrefs.GetInt("CHALLENGE_BEST_LEVEL", 0);
		}
		set {
			// The saved best level is capped at 100, so setting 130 stores 100.
			PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", Mathf.Min(value, 100));
		}
	}

	/// <summary>
	/// Columns are read in order: id, block HP, boss index, boss HP rate, box limit, then six spawn
	/// cycles from column 5 to 10.
	/// </summary>
	private LevelRecord(string line) {
		string[] columns = line.Split('\t');
		id = int.Parse(columns[0]);
		blockHp = long.Parse(columns[1]);
		bossIndex = int.Parse(columns[2]);
		bossHpRate = int.Parse(columns[3]);
		boxLimit = int.Parse(columns[4]);
		for(int i=0;i<6;i++) {
			spawnCycles[i] = int.Parse(columns[5+i]);
		}
	}

	public static long CurrentBoxLimit {
		get {
			return records [CurrentChallengeLevel].boxLimit;
		}
	}

	public static long CurrentBossHp {
		get {
			// Boss HP is block HP times the integer rate, so 500 and 3 give 1500.
			return records [CurrentChallengeLevel].blockHp * records[CurrentChallengeLevel].bossHpRate;
		}
	}

	public static int[] CurrentSpawnCycles {
		get {
			// Returns the record's own array, so writing to it changes the stored data.
			return records [CurrentChallengeLevel].spawnCycles;
		}
	}

	public static int RecordCount {
		get {
			return records.Length;
		}
	}

	public static long CurrentBossIndex {
		get {
			return records [CurrentChallengeLevel].bossIndex;
		}
	}

	public static int BestLevelCapped {
		get {
			return Mathf.Min (PlayerPrefs.GetInt ("CHALLENGE_BEST_LEVEL", 0), 100);
		}
	}

	public static void Load(string data) {
		string[] lines = data.Split(new char[] {'\n'});
		int count = int.Parse(lines[0]);
		records = new LevelRecord[count];
		for(int i=1;i<=count;i++) {
			records[i-1] = new LevelRecord(lines[i]);
		}
	}

	public static int CurrentChallengeLevel {
		get {
			return PlayerPrefs.GetInt("CHALLENGE_CURRENT_LEVEL", 0);
		}
		set {
			PlayerPrefs.SetInt("CHALLENGE_CURRENT_LEVEL",Mathf.Min(100,value));
		}
	}
}
