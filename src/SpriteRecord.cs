/*
 * Parses tab-separated text into a static table of pack records, each paired with a sprite loaded
 * by its Id. Load must run before Count or GetAt, which read the static array it fills.
 */
using UnityEngine;

public class SpriteRecord {
    #region variables Methods
    /// <summary>
    /// PacksData ID
    /// </summary>
    public readonly int Id;
    public readonly string Name;
    public readonly int OpenSeconds;
    public readonly int RewardCash;
    public readonly Sprite Icon;
    public readonly int RewardRate;
    public readonly float Weight;
    #endregion Methods

    #region static variables
    /// <summary>
    /// 팩스프라이트
    /// </summary>
    static Sprite[] sprites;
    /// <summary>
    /// PacksData Contatiner
    /// </summary>
    private static SpriteRecord[] records;

    public static int Count {
        get {
            return records.Length;
        }
    }
    #endregion static variables

    #region private methods
    /// <summary>
    /// Needs six tab columns in this order; Id must also be a valid index into the loaded sprites.
    /// </summary>
    private SpriteRecord(string line) {
        string[] columns = line.Split('\t');
        Id = int.Parse(columns[0]);
        Name = columns[1];
        // Invariant culture keeps "1.5" parsing the same whatever the device locale.
        Weight = float.Parse(columns[2], System.Globalization.CultureInfo.InvariantCulture);
        RewardCash = int.Parse(columns[3]);
        RewardRate = int.Parse(columns[4]);
        OpenSeconds = int.Parse(columns[5]);
        Icon = sprites[Id];
    }
    /// <summary>
    /// 인덱스에 해당하는 정보를 외부로 전달.
    /// </summary>
    public static SpriteRecord GetAt(int index) {
        return records[index];
    }
    public static void Load(string data) {
        string[] lines = data.Split('\n');
        records = new SpriteRecord[lines.Length];
        // Loaded before the loop because each constructor indexes it.
        sprites = Resources.LoadAll<Sprite>("Sprite/box_pack");
        for (int i = 0; i < lines.Length; i++) {
            // Trailing newline: for "a\nb\n" the lines are "a","b","", so records shrinks to 2;
            // rows after any blank line are dropped.
            if (lines[i].Equals(string.Empty)) {
                System.Array.Resize(ref records, i);
                break;
            }
            records[i] = new SpriteRecord(lines[i]);
        }
    }
    #endregion static methods
}
