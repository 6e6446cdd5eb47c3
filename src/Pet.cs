/*
 * Keeps a static, index-based list of owned pets, persisted as tab-separated lines through
 * SaveData and rebuilt by Load, which must run first because the list stays null until then. Each
 * pet stores a grade, an upgrade level, a cost and a performance multiplier derived from its
 * PetData entry's MinValue–MaxValue range. The index of the equipped pet lives in PlayerPrefs
 * rather than in the list, so RemoveAt, Use and Release adjust it to keep it pointing at the same
 * pet.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Pet
{
    private int mpetId = 0;
    private int mgrade = 0;

    public int Grade
    {
        get { return this.mgrade; }
    }
    private int mlevel = 0;

    public int Level {
        get { return this.mlevel;}
    }

    public float Power {
        get { return this.mperformance; }
        
    }
    private float mperformance = 0;

    public int PetId
    {
        get { return this.mpetId; }
    }

    public PetData Record {
        get {return mrecord;}
    }
    private long mcost;

    public long Cost
    {
        get { return this.mcost; }

    }

    private readonly PetData mrecord;

    private static List<Pet> pets;

    private const int MaxUpgrade = 10;
    private const float UpgradeRate = 1.1f;

    /// <summary>
    /// Grade values index these two arrays and costs, so a grade must lie in 0..3.
    /// </summary>
    private static readonly string[] gradename = { "B", "A", "S", "S+"};
    private static readonly Color[] gradecolor = { Color.gray, Color.yellow, Color.green, Color.magenta};
    private readonly int[] costs = { 10000, 50000, 200000, 10000 };

    public static int MaxPets
    {
        get { return 40; }
    }

    public static int UsedIndex
    {
        get { return PlayerPrefs.GetInt("OBTAIN_PET_USE_INDEX", -1); }
        set { PlayerPrefs.SetInt("OBTAIN_PET_USE_INDEX", value); }
    }

    /// <summary>
    /// Reads the columns in the order ToString writes them: id, grade, level, cost, performance.
    /// </summary>
    private Pet(string data)
    {
        string[] columns = data.Split('\t');
        mpetId = int.Parse(columns[0]);
        mgrade = int.Parse(columns[1]);
        mlevel = int.Parse(columns[2]);
        mcost = long.Parse(columns[3]);
        mperformance = float.Parse(columns[4]);
        mrecord = PetData.GetAt(mpetId);
    }

    /// <summary>
    /// Builds the display text: the stat for this grade, the description, the multiplier with two
    /// decimals, then a grey line showing the upgrade bonus, which renders as 10 percent.
    /// </summary>
    public string Info()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append(Record.Stats[Grade].ToString());
		sb.Append(Record.Description);
        sb.AppendLine();
        sb.Append(LocalizeManager.instance.GetString(26) + " : x");
        sb.Append(mperformance.ToString("N2"));
        sb.AppendLine();
        sb.AppendLine();
        sb.Append("<color=#999>" + LocalizeManager.instance.GetString(17) +  "  +");
        sb.Append((UpgradeRate - 1f).ToString("P0"));
        sb.Append(" </color>");

        return sb.ToString();
    }

    private Pet(int grade, int petId, float performance)
    {
        this.mpetId = petId;
        mcost = costs[grade];
        this.mperformance = performance;
        this.mgrade = grade;
        this.mrecord = PetData.GetAt(this.mpetId);
    }

    /// <summary>
    /// Picks a random PetData kind and sets performance linearly from level: with MinValue 1,
    /// MaxValue 3 and level 49, (3-1)*50*0.01+1 gives 2, and level 99 reaches MaxValue.
    /// </summary>
    public static Pet AddByPetGrade(int petgrade, int level)
    {
        int newPetKind = UnityEngine.Random.Range(0, PetData.Count);
        PetData petData = PetData.GetAt(newPetKind);
        float performance = (petData.MaxValue - petData.MinValue) * (level + 1) * 0.01f + petData.MinValue;

        Pet pet = new Pet(petgrade, newPetKind, performance);
        pets.Add(pet);

        // Saves right away, so the new pet is in the stored data before it is returned.
        GameManager.Instance.SaveLocalData();

        return pet;
    }

    /// <summary>
    /// Each call compounds the multiplier by 1.1, e.g. 2.0 becomes 2.2 and then 2.42; a value of
    /// exactly 1 stays unchanged.
    /// </summary>
    public void Upgrade()
    {
        mlevel++;

        if (mperformance != 1)
        {
            mperformance *= UpgradeRate;
        }
    }

    /// <summary>
    /// Restores the grade's base cost, sets the upgrade level to 0, and recomputes performance with
    /// the same formula as AddByPetGrade, using the level that GetPetLevel returns for the current
    /// multiplier and level.
    /// </summary>
    public void Reset()
    {
        mcost = costs[Grade];
        PetData petData = PetData.GetAt(PetId);
        int level = petData.GetPetLevel(mperformance, Level);
        mlevel = 0;

        Debug.Log("Level : " + level);        
        mperformance = (petData.MaxValue - petData.MinValue) * (level + 1) * 0.01f + petData.MinValue;
        GameManager.Instance.SaveLocalData();
    }

    public static void UpgradeAt(int index)
    {
        pets[index].Upgrade();
    }
    public static void ChangeOptionAt(int index)
    {
        pets[index].Reset();
    }

    public static void InfoAt(int index)
    {
        pets[index].Info();
    }

    public static Pet Get(int index)
    {
        return pets[index];
    }

    /// <summary>
    /// Keeps the equipped index on the same pet: removing index 2 while 5 is used makes it 4,
    /// removing a higher index leaves it alone, and removing the used pet clears it to -1.
    /// </summary>
    public static void RemoveAt(int index)
    {
        if (index == UsedIndex)
        {
            Release();
        }else
        {
            if (index < UsedIndex)
                UsedIndex--;
        }
        pets.RemoveAt(index);
    }

    public static void Use(int index)
    {
        UsedIndex = index;
    }

    public static void Release()
    {
        UsedIndex = -1;
    }

    /// <summary>
    /// -1 means no pet is equipped; any other stored value is used directly as a list index.
    /// </summary>
    public static Pet UsedPet()
    {
        int curIndex = UsedIndex;
        if (curIndex == -1)
        {
            return null;
        }else
        {
            return Get(curIndex);
        }
    }
    public static int Count
    {
        get { return pets.Count; }
    }

    public static string SaveData
    {
        get
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < pets.Count; i++)
            {
                sb.Append(pets[i].ToString());
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Replaces the whole list; parsing stops at the first empty line, so the trailing newline that
    /// SaveData writes adds no pet.
    /// </summary>
    public static void Load(string data, int index)
    {
        pets = new List<Pet>();
        if (data.Equals(string.Empty))
        {
            return;
        }
        string[] petDatas = data.Split('\n');
        for (int i = 0; i < petDatas.Length; i++)
        {
            if (petDatas[i].Equals(string.Empty))
                break;
            pets.Add(new Pet(petDatas[i]));
        }

        // The given index overwrites the stored one, with -1 meaning none equipped.
        if (index != -1)
        {
            Use(index);
        }
        else
        {
            Release();
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(mrecord.Id);
        sb.Append('\t');
        sb.Append(mgrade);
        sb.Append('\t');
        sb.Append(mlevel);
        sb.Append('\t');
        sb.Append(mcost);
        sb.Append('\t');
        sb.Append(mperformance);
        return sb.ToString();
    }

    public string GradeText()
    {
        return gradename[mgrade];
    }

    public Color GradeColor()
    {
        return gradecolor[mgrade];
    }

}
