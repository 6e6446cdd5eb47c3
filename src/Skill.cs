/*
 * Keeps a static catalog of skills parsed from tab-separated text, each with per-level cost,
 * cooldown and rate arrays, and keeps the player's progress in PlayerPrefs. Load must run first:
 * it loads the icon sprites, builds the list and the code dictionary, then restores levels and
 * equipped slots from saved comma strings. Level and slot assignments are read from and written to
 * PlayerPrefs on each access. Use and Release keep two key sets in step, slot to Id and Id to
 * slot, which SaveData and UsedSaveData turn back into comma lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class Skill
{
    /// <summary>
    /// Returns 0 once the next level index reaches LevelCount; for an unlearned skill (Level -1) it
    /// gives costs[0], e.g. LevelCount 5 and Level 4 gives 0.
    /// </summary>
    public long NextCost { get { if(Level+1 < LevelCount) return costs[Level+1]; return 0; } }
    public string Tooltip
    {
        get
        {
            string str = string.Empty;
            // Level -1 previews the level-0 values, the last level shows only current values, and
            // any other level shows current ▶ next; Id 1 formats the rate as a percent, other Ids
            // as a multiplier with a different label.
            switch (Id)
            {
                case 1:
                    if (Level == -1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[0].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(24) + rates[0].ToString("P1");
                    else if (Level >= cooldowns.Length - 1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(24) + rates[Level].ToString("P1");
                    else str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + " ▶ " + cooldowns[Level + 1].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(24) + rates[Level].ToString("P1") + " ▶ " + rates[Level + 1].ToString("P1");
                    break;
                case 3:
                    if (Level == -1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[0].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(25) + " x" + rates[0].ToString("N2");
                    else if (Level >= cooldowns.Length - 1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(25) + " x" + rates[Level].ToString("N2");
                    else str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + " ▶ " + cooldowns[Level + 1].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(25) + " x" + rates[Level].ToString("N2") + " ▶ x" + rates[Level + 1].ToString("N2");
                    break;
                default:
                    if (Level == -1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[0].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(26) + " x" + rates[0].ToString("N2");
                    else if (Level >= cooldowns.Length - 1) str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(26) + " x" + rates[Level].ToString("N2");
                    else str = LocalizeManager.instance.GetString(22) + " " + cooldowns[Level].ToString("N1") + LocalizeManager.instance.GetString(23) + " ▶ " + cooldowns[Level + 1].ToString("N1") + LocalizeManager.instance.GetString(23) + "\n" + LocalizeManager.instance.GetString(26) + " x" + rates[Level].ToString("N2") + " ▶ x" + rates[Level + 1].ToString("N2");
                    break;
            }
            return str;
        }
    }
    /// <summary>
    /// Scans only the unlocked slots 0..UnlockLevel-1 and returns the first with no stored skill,
    /// or -1 when all of them are taken.
    /// </summary>
    public static int FreeUsedSlot { get { for (int i = 0; i < UnlockLevel; i++) { int used = PlayerPrefs.GetInt("USE_SKILL" + i, -1); if (used == -1) return i; } return -1; } }
    /// <summary>
    /// Indexed by the unlock count, so with the default UnlockLevel of 1 the next slot costs 500.
    /// </summary>
    public static int CurrentSlotCost { get { return slotCosts[UnlockLevel]; } }

    private static List<Skill> skills = null;
    private static Dictionary<string, Skill> skillsByCode = null;
    private static readonly int[] slotCosts = { 0, 500, 7000, 100000, 2400000 };
    private static Sprite[] icons;
    private readonly long[] costs;
    private readonly float[] cooldowns;
    private readonly float[] rates;

    public readonly int Id;
    public readonly string Name;
    public readonly string Code;
    public readonly string Description;
    public readonly int LevelCount;
    public readonly Sprite Icon;

    /// <summary>
    /// -1, the value when no key exists, means the skill is not learned yet; Cooldown and Rate
    /// index their arrays by this value.
    /// </summary>
    public int Level { get { return PlayerPrefs.GetInt("CONST_SKILL_LEVEL" + Id, -1); } set { PlayerPrefs.SetInt("CONST_SKILL_LEVEL" + Id, value); } }
    public float Cooldown { get { return cooldowns[Level]; } }
    public float Rate { get { return rates[Level]; } }

    public static int SkillCount { get { return skills.Count; } }

    /// <summary>
    /// Column layout is Id, Code, Name, Description, LevelCount, then LevelCount costs, LevelCount
    /// cooldowns and LevelCount rates; with LevelCount 3, costs are columns 5-7, cooldowns 8-10 and
    /// rates 11-13.
    /// </summary>
    private Skill(string[] columns)
    {
        Id = int.Parse(columns[0]);
        Code = columns[1];
        Name = columns[2];
        Description = columns[3];
        LevelCount = int.Parse(columns[4]);
        costs = new long[LevelCount];
        cooldowns = new float[LevelCount];
        rates = new float[LevelCount];

        for (int i = 0; i < LevelCount; i++)
        {
            costs[i] = long.Parse(columns[5 + i]);
            // Invariant culture keeps "1.5" parsing the same on any device locale.
            cooldowns[i] = float.Parse(columns[5 + LevelCount + i], System.Globalization.CultureInfo.InvariantCulture);
            rates[i] = float.Parse(columns[5 + LevelCount * 2 + i], System.Globalization.CultureInfo.InvariantCulture);
        }

        // Reads the static icons array, which Load fills before it builds any Skill.
        Icon = icons[Id];
    }

    public static void Load(string data)
    {
        skills = new List<Skill>();
        skillsByCode = new Dictionary<string, Skill>();
        icons = Resources.LoadAll<Sprite>("Sprite/skillpack");

        string[] lines = data.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Parsing stops at the first empty line, so a trailing newline ends the table.
            if (lines[i].Equals(string.Empty)) break;
            string[] columns = lines[i].Split('\t');
            Skill skill = new Skill(columns);
            skills.Add(skill);
            // Dictionary.Add throws if two rows share a Code.
            skillsByCode.Add(skill.Code, skill);
        }

        // Saved state is restored only after the catalog exists, because both loaders look skills
        // up through GetAt.
        LoadLevel(PlayerPrefs.GetString("SKILL_DATA", string.Empty));
        LoadUsedData(PlayerPrefs.GetString("USE_SKILL", string.Empty));
    }
    public static void LoadLevel(string data)
    {
        if (data.Equals(string.Empty)) return;

        string[] values = data.Split(',');
        for (int i = 0; i < values.Length; i++)
        {
            int level;
            // Entry i sets the level of the skill at list position i; an unparsable entry becomes
            // level 0, not -1.
            if (int.TryParse(values[i], out level)) GetAt(i).Level = level;
            else GetAt(i).Level = 0;
        }
    }
    /// <summary>
    /// Produces one level per skill in list order, e.g. "-1,0,2".
    /// </summary>
    public static string SaveData()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < SkillCount; i++)
        {
            sb.Append(GetAt(i).Level);
            if (i < SkillCount - 1) sb.Append(',');
        }
        return sb.ToString();
    }

    public static void LoadUsedData(string data)
    {
        if (data.Equals(string.Empty)) return;

        string[] values = data.Split(',');
        // Clears every slot up to SkillSlotLimit first, so reloading replaces the equipped set
        // instead of adding to it.
        for (int i = 0; i < GameStorageKeys.SkillSlotLimit; i++)
        {
            Skill skill = UsedSkillAt(i);
            if (skill != null) skill.Release();
        }

        for (int i = 0; i < UnlockLevel; i++)
        {
            int id;
            if (int.TryParse(values[i], out id))
            {
                // Use takes the first free slot, so saved -1 gaps close up; the stored Id is
                // looked up as a list position through GetAt.
                if (id != -1) GetAt(id).Use();
            }
        }
    }
    public static string UsedSaveData()
    {
        StringBuilder sb = new StringBuilder();
        // Always writes SkillSlotLimit entries, with -1 for an empty slot.
        for (int i = 0; i < GameStorageKeys.SkillSlotLimit; i++)
        {
            Skill skill = UsedSkillAt(i);
            if (skill == null) sb.Append(-1);
            else sb.Append(skill.Id);
            if (i < GameStorageKeys.SkillSlotLimit - 1) sb.Append(',');
        }
        return sb.ToString();
    }

    public static Skill GetAt(int index)
    {
        return skills[index];
    }

    public static bool CheckByCode(string code)
    {
        return skillsByCode.ContainsKey(code);
    }

    public static Skill GetByCode(string code)
    {
        // The indexer throws on an unknown code; CheckByCode tests for it first.
        return skillsByCode[code];
    }
    public void Use()
    {
        // Writes both the slot-to-Id key and the Id-to-slot key so Release and UsedPos can find
        // the slot from the skill.
        int i = FreeUsedSlot;

        PlayerPrefs.SetInt("USE_SKILL" + i, Id);
        PlayerPrefs.SetInt("USE_SKILL_INDEX" + Id, i);
    }
    public void Release()
    {
        int i = PlayerPrefs.GetInt("USE_SKILL_INDEX" + Id, -1);
        // A skill that is not equipped only logs an error; the writes below still run.
        if (i < 0) Debug.LogError("USE_SKILL_INDEX가 음수");

        PlayerPrefs.SetInt("USE_SKILL" + i, -1);
        PlayerPrefs.SetInt("USE_SKILL_INDEX" + Id, -1);
    }

    /// <summary>
    /// -1 when the skill is not in any slot.
    /// </summary>
    public int UsedPos() { return PlayerPrefs.GetInt("USE_SKILL_INDEX" + Id, -1); }
    public static Skill UsedSkillAt(int slot)
    {
        int i = PlayerPrefs.GetInt("USE_SKILL" + slot, -1);
        if (i == -1) return null;
        else return GetAt(i);
    }

    /// <summary>
    /// Number of open slots, default 1; it bounds FreeUsedSlot, LoadUsedData and the slotCosts
    /// lookup.
    /// </summary>
    public static int UnlockLevel { get { return PlayerPrefs.GetInt("UNLOCK_LEVEL", 1); } set { PlayerPrefs.SetInt("UNLOCK_LEVEL", value); } }
}
