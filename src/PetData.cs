/*
 * Parses tab-separated pet rows into a shared static list of read-only records, each with four
 * integer stats, a float range and an icon. Load must run before Count, DefaultIcon or GetAt,
 * because it fills both the list and the sprite array they read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PetData
{
    public readonly int Id;
    public readonly string Name;
    public readonly string Description;
    public readonly int[] Stats = new int[4];
    public readonly float MinValue;
    public readonly float MaxValue;
    public readonly Sprite Icon;

    public static void Load(string text)
    {
        string[] lines = text.Split('\n');
        pets = new List<PetData>();
        
        icons = Resources.LoadAll<Sprite>("Sprite/PetIcon");
        
        for(int i = 0; i < lines.Length; i++)
        {
            // Parsing stops at the first empty line, so any rows after it are ignored.
            if (lines[i].Equals(string.Empty))
                break;

            string[] columns = lines[i].Split('\t');
            pets.Add(new PetData(columns));
        }
    }

    private PetData(string[] columns)
    {
        Id = int.Parse(columns[0]);
        Name = columns[1];
        Description = columns[2];
        Stats[0] = int.Parse(columns[3]);
        Stats[1] = int.Parse(columns[4]);
        Stats[2] = int.Parse(columns[5]);
        Stats[3] = int.Parse(columns[6]);
        // Invariant culture makes "1.5" parse the same on any device locale.
        MinValue = float.Parse(columns[7], System.Globalization.CultureInfo.InvariantCulture);
        MaxValue = float.Parse(columns[8], System.Globalization.CultureInfo.InvariantCulture);

        // Icons are offset by one from Id, so Id 0 uses icons[1]; icons[0] serves as DefaultIcon.
        Icon = icons[Id + 1];
    }

    #region ### Utilities ###

    private static List<PetData> pets;
    private static Sprite[] icons;
    public static int Count { get { return pets.Count; } }
    public static Sprite DefaultIcon { get { return icons[0]; } }

    public int GetPetLevel(float value, int times)
    {
        // Each time scales value by 0.909, so 5 becomes about 4.545 after one time.
        for (int i = 0; i < times; i++)
            value *= 0.909f;

        // Example with MinValue 0, MaxValue 10: value 5 gives 50 - 1 = 49, while 4.545 gives 45 -
        // 1 = 44, then clamped to 0–100.
        return Mathf.Clamp((int)((value - MinValue) / (MaxValue - MinValue) * 100) - 1, 0, 100);
    }
    
    public static PetData GetAt(int index) { return pets[index]; }

    #endregion
}
