/*
 * Parses the mod CSV into name-to-details entries for one weapon type. Each row holds up to three
 * effect/value pairs in columns 1 to 6, the cost in column 7 and the type in column 8; Effects and
 * Values stay parallel by index.
 */
using System.Collections.Generic;
using System.Globalization;

public class Mod_Dictionary
{
    public Dictionary<string, ModDetails> mod_list = new Dictionary<string, ModDetails>();

    public Mod_Dictionary(string file_string, string mod_type)
    {
        string[] rows = file_string.Split('\n');

        // Skips the header row and the final split piece.
        for (int i = 1; i < rows.Length - 1; i++)
        {
            string[] split_line = rows[i].Split(',');

            // Names stored as PlayerPrefs keys by Dont_Have are skipped, as are names of one
            // character or less.
            if (!UnityEngine.PlayerPrefs.HasKey(split_line[0]) && split_line[0].Length > 1)
            {
                List<string> effects = new List<string>();
                List<float> values = new List<float>();

                if (!string.IsNullOrEmpty(split_line[1]))
                {
                    effects.Add(split_line[1]);
                    values.Add(float.Parse(split_line[2], CultureInfo.InvariantCulture));
                }
                if (!string.IsNullOrEmpty(split_line[3]))
                {
                    effects.Add(split_line[3]);
                    values.Add(float.Parse(split_line[4], CultureInfo.InvariantCulture));
                }
                if (!string.IsNullOrEmpty(split_line[5]))
                {
                    effects.Add(split_line[5]);
                    values.Add(float.Parse(split_line[6], CultureInfo.InvariantCulture));
                }

                // Trim drops a trailing carriage return, and rows of type "Any" join every type. A
                // repeated name of the same type throws on Add.
                if (split_line[8].Trim() == mod_type || split_line[8].Trim() == "Any")
                {
                    mod_list.Add(split_line[0], new ModDetails(effects, values, int.Parse(split_line[7])));
                }
            }
        }
    }

    public class ModDetails
    {
        public List<string> Effects;
        public List<float> Values;
        public int ModCost;

        public ModDetails(List<string> effects, List<float> values, int modCost)
        {
            Effects = effects;
            Values = values;
            ModCost = modCost;
        }
    }
}
