/*
 * Parses a tab-separated table into a static list of maps, each holding its stages, and keeps the
 * player's progress in PlayerPrefs keyed by map index. The stored progress is the current map, a
 * current stage per map, the challengeable map and a challengeable stage per map. Load must run
 * before any static member, since they all read the list it builds. ClearCurrentStage moves
 * challengeable progress forward only when the player is on that frontier stage.
 * SaveChallengeableMapStages and LoadChallengeableMapStages turn the per-map challengeable indices
 * into comma-separated text and back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class Map {
	public class Stage {
		public readonly int Index;
		public readonly int MoveLimit;
		public readonly long RewardCoin;
		public readonly long HitDamage;

		/// <summary>
		/// Always ten slots, filled in order from the ten block-count cells of a stage row.
		/// </summary>
		public readonly int[] BlockCounts =  new int[10];

		public readonly string SceneName;		
		public readonly int BoxCountForLevel;
		public readonly int RewardCash;
		public readonly long RewardExp;
		

		/// <summary>
		/// All arguments except sceneName go through int.Parse or long.Parse, so an empty or
		/// non-numeric cell throws and aborts Load.
		/// </summary>
		public Stage(string index, string moveLimit, string rewardCoin, string blockCount0, string blockCount1, string blockCount2, string blockCount3, string blockCount4, string blockCount5, string blockCount6, string blockCount7, string blockCount8, string blockCount9, string hitDamage, string sceneName, string boxCountForLevel, string rewardCash, string rewardExp) {
			this.Index = int.Parse(index);
			this.MoveLimit = int.Parse(moveLimit);
			this.RewardCoin = long.Parse(rewardCoin);
			this.HitDamage = long.Parse(hitDamage);

			this.BlockCounts[0] = int.Parse(blockCount0);
			this.BlockCounts[1] = int.Parse(blockCount1);
			this.BlockCounts[2] = int.Parse(blockCount2);
			this.BlockCounts[3] = int.Parse(blockCount3);
			this.BlockCounts[4] = int.Parse(blockCount4);
			this.BlockCounts[5] = int.Parse(blockCount5);
			this.BlockCounts[6] = int.Parse(blockCount6);
			this.BlockCounts[7] = int.Parse(blockCount7);
			this.BlockCounts[8] = int.Parse(blockCount8);
			this.BlockCounts[9] = int.Parse(blockCount9);

			this.SceneName = sceneName;
			this.BoxCountForLevel = int.Parse(boxCountForLevel);
			this.RewardCash = int.Parse(rewardCash);
			this.RewardExp = long.Parse(rewardExp);
		}
	}

	public readonly int Index;
	public readonly string Name;
	public readonly List<Stage> Stages;
	public readonly Color Color;
	private static List<Map> maps;

	public static bool IsLastStageOfCurrentMap {
		get {
			// With 5 stages this is true only when the current stage index is 4.
			return CurrentMap.Stages.Count - 1 == CurrentMap.CurrentStageIndex;
		}
	}

	/// <summary>
	/// When the played stage is the last one of its map, the challengeable map moves to the next
	/// map and 다음맵 is returned. Otherwise that map's challengeable stage goes up by one and 다음스테이지
	/// is returned. Replaying any other stage returns 깼던것 and stores nothing.
	/// </summary>
	public static NextAction ClearCurrentStage() {
        if (IsPlayingChallengeableStage) {
            if (CurrentMap.Stages.Count - 1 == CurrentMap.CurrentStageIndex) {
                // SetChallengeableMap clamps to the last map, so clearing the final stage of the
                // last map leaves it pointing at itself.
                SetChallengeableMap(CurrentMap.Index + 1);
                return NextAction.다음맵;
            } else {
                CurrentMap.ChallengeableStageIndex++;
                return NextAction.다음스테이지;
            }
        }

        else {
            return NextAction.깼던것;
        }
	}

	private Map(int index, string name, string colorCode) {
		this.Index = index;
		this.Name = name;
		// The parse result is ignored, so a bad colour code does not stop loading.
		ColorUtility.TryParseHtmlString(colorCode, out this.Color);
		this.Stages = new List<Stage>();
	}

    public static bool CanChallengeMap {
        get {
            // True once the frontier has moved past the first map.
            return ChallengeableMap.Index > 0;
        }
    }

    public static int TotalStageProgress {
		get {
            int total = 0;
            for (int i = 0; i < maps.Count; i++) {
                // For example, maps at challengeable stages 5 and 2 give a total of 7.
                total += maps[i].ChallengeableStageIndex;
			}

            return total;
		}
	}

	public static int TotalMaps {
		get {
			return maps.Count;
		}
	}

	public static void LoadChallengeableMapStages(string data) {
        if (data.Equals(string.Empty)) {
            for (int i = 0; i < maps.Count; i++) {
                GetAt(i).ChallengeableStageIndex = 0;
            }
        } else {
            // The i-th field sets map i, and a missing or unparsable field gives 0. With three
            // maps, "3,1," yields 3, 1, 0; the trailing empty field is harmless because the loop
            // runs over maps.
            string[] parts = data.Split(',');

            for (int i = 0; i < maps.Count; i++) {
                int value;
                if (i < parts.Length && int.TryParse(parts[i], out value)) {
                    GetAt(i).ChallengeableStageIndex = value;
                } else {
                    GetAt(i).ChallengeableStageIndex = 0;
                }
            }
        }
	}

	public Stage CurrentStage {
		get {
            // This indexes by the challengeable stage rather than CurrentStageIndex, and it is not
            // clamped.
            return Stages[ChallengeableStageIndex];
		}
	}

	private static bool IsPlayingChallengeableStage {
		get {
            // Both the map and the stage must match the frontier.
            return CurrentMap.Index == ChallengeableMap.Index && CurrentMap.CurrentStageIndex == CurrentMap.ChallengeableStageIndex;
		}
	}

	public static bool IsLastMap {
        get {
            return maps.Count - 1 == CurrentMap.Index;
        }
    }

    public int CurrentStageIndex {
        get {
            // The key ends with the map index, for example "CURRENT_STAGE_INDEX2" for map 2.
            return PlayerPrefs.GetInt("CURRENT_STAGE_INDEX" + Index, 0);
        }
        set {
            PlayerPrefs.SetInt("CURRENT_STAGE_INDEX" + Index, value);
        }
    }

    public static void SetChallengeableMap(int index) {
        UnityEngine.PlayerPrefs.SetInt("CHALLENGEABLE_MAP_INDEX", Mathf.Min(index, maps.Count - 1));
    }

	public static Map CurrentMap {
		get {
            return GetAt(PlayerPrefs.GetInt("CURRENT_MAP_INDEX", 0));
		}
	}

    public Stage ClampedCurrentStage {
        get {
            // A stored index past the end yields the last stage.
            return Stages[Mathf.Min(CurrentStageIndex, Stages.Count - 1)];
        }
    }

	/// <summary>
	/// Parsing stops at the first empty line. A row whose first cell is "MAP" opens a new map named
	/// by cell 1 and coloured by cell 2. Every other row needs 18 cells and is added to the most
	/// recent map, so the table must start with a MAP row.
	/// </summary>
	public static void Load(string text) {
        string[] lines = text.Split('\n');

        maps = new List<Map>();

		string[] columns;

		int i = 0;
		for (int j = 0; j < lines.Length; j++) {
			if (lines[j].Equals(string.Empty)) {
				break;
			}

			columns = lines[j].Split('\t');

			if (columns[0].Equals("MAP")) {
                maps.Add(new Map(i++, columns[1], columns[2]));
			} else {
                maps[i - 1].Stages.Add(new Stage(columns[0], columns[1], columns[2], columns[3], columns[4], columns[5], columns[6], columns[7], columns[8], columns[9], columns[10], columns[11], columns[12], columns[13], columns[14], columns[15], columns[16], columns[17]));
			}
		}

		// Re-storing the current map clamps a saved index that now exceeds the map count.
		SetCurrentMap(PlayerPrefs.GetInt("CURRENT_MAP_INDEX", 0));
        // When the per-map key is absent, this reads the unsuffixed "CURRENT_STAGE_INDEX" key and
        // stores it under the per-map key.
        CurrentMap.CurrentStageIndex = PlayerPrefs.GetInt("CURRENT_STAGE_INDEX" + CurrentMap.Index, PlayerPrefs.GetInt("CURRENT_STAGE_INDEX", 0));
		SetChallengeableMap(PlayerPrefs.GetInt("CHALLENGEABLE_MAP_INDEX", 0));
        LoadChallengeableMapStages(PlayerPrefs.GetString("CHALLENGE_STAGES", string.Empty));
	}

	public static Map ChallengeableMap {
		get {
			return GetAt(PlayerPrefs.GetInt("CHALLENGEABLE_MAP_INDEX", 0));
		}
	}

    public int ChallengeableStageIndex {
        get {
            return PlayerPrefs.GetInt("CHALLENGEABLE_STAGE_INDEX" + Index, 0);
        }
        set {
            PlayerPrefs.SetInt("CHALLENGEABLE_STAGE_INDEX" + Index, value);
        }
    }

	public static void SetCurrentMap(int index) {
		PlayerPrefs.SetInt("CURRENT_MAP_INDEX", Mathf.Min(index, maps.Count - 1));
	}

	public static Map GetAt(int index) {
		// There is no range check, so an out-of-range index throws.
		return maps[index];
	}

	public static string SaveChallengeableMapStages() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < maps.Count; i++) {
            // Each value is followed by a comma, for example "3,1,0,", which
            // LoadChallengeableMapStages reads back.
            builder.Append(GetAt(i).ChallengeableStageIndex);
			builder.Append(',');
		}

        return builder.ToString();
    }
}
