using UnityEngine;


public class LevelRecord
{
	private static LevelRecord[] records;

	private readonly long price;
	private readonly int quantity;
	private readonly int duration;
	private readonly int id;
	private readonly int level;
	readonly int[] bonuses = new int[6];

	public static long CurrentPrice {
		get {
			return records [CurrentChallengeLevel].price;
		}
	}

	public static int BestChallengeLevel {
		get {
			return PlayerPrefs.GetInt("CHALLENGE_BEST_LEVEL", 0);
		}
		set {
			PlayerPrefs.SetInt("CHALLENGE_BEST_LEVEL", Mathf.Min(value, 100));
		}
	}

	private LevelRecord(string line) {
		string[] columns = line.Split('\t');
		id = int.Parse(columns[0]);
		price = long.Parse(columns[1]);
		level = int.Parse(columns[2]);
		quantity = int.Parse(columns[3]);
		duration = int.Parse(columns[4]);
		for(int i=0;i<6;i++) {
			bonuses[i] = int.Parse(columns[5+i]);
		}
	}

	public static long CurrentDuration {
		get {
			return records [CurrentChallengeLevel].duration;
		}
	}

	public static long CurrentTotal {
		get {
			return records [CurrentChallengeLevel].price * records[CurrentChallengeLevel].quantity;
		}
	}

	public static int[] CurrentBonuses {
		get {
			return records [CurrentChallengeLevel].bonuses;
		}
	}

	public static int RecordCount {
		get {
			return records.Length;
		}
	}

	public static long CurrentLevel {
		get {
			return records [CurrentChallengeLevel].level;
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
