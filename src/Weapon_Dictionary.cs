/*
 * Parses the weapon CSV into a name-keyed table of WeaponStats. Each kept row goes whole to the
 * WeaponStats constructor, which reads fixed columns; the calculator looks entries up by name and
 * writes combo into melee entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Weapon_Dictionary
{
    public Dictionary<string, WeaponStats> Weapons = new Dictionary<string, WeaponStats>();

    public Weapon_Dictionary(string fileString)
    {
        string[] rows = fileString.Split('\n');
        // Logs the third row and the row count; a file with fewer than three rows throws here.
        UnityEngine.Debug.Log(rows[2]);
        UnityEngine.Debug.Log(rows.Length);
        // Skips row 0, the header, and the final split piece, which is empty after a trailing
        // newline.
        for (int i = 1; i < rows.Length - 1; i++)
        {
            string[] splitted = rows[i].Split(',');
            // Leaves out rows with an empty name and the "Grimoire" row; a repeated name throws on
            // Add.
            if (splitted[0].Length > 0 && !(splitted[0] == "Grimoire"))
            {
                Weapons.Add(splitted[0], new WeaponStats(splitted));
            }
        }
    }

    public class WeaponStats
    {
        public string Name;
        public string weapon_type;
        public float crit_chance;
        public float crit_power;
        public float attack_speed;
        public float multishot;
        public float magazine;
        public float reload;
        public float status;
        public Dictionary<string, float> damage = new Dictionary<string, float>();
        public string attack_type;

        /// <summary>
        /// combo and the fields below it are not read from the row, so they stay 0 unless set
        /// elsewhere, as the calculator does for melee combo.
        /// </summary>
        public float combo;
        public float status_duration;
        public float status_damage;
        public float bane;
        public float punch_through;
        public float damage_boost;

        public float status_stack_damage;
        /// <summary>
        /// Columns: 0 name, 1 type, 2 to 8 crit chance, crit power, attack speed, multishot,
        /// magazine, reload and status, 9 to 23 damage per type, 24 attack type.
        /// </summary>
        public WeaponStats(string[] row)
        {
            void AddDamageIfNotZero(string key, float value)
            {
                // Zero damage types are left out, so code that iterates damage sees only the types
                // the weapon deals.
                if (value != 0)
                    damage.Add(key, value);
            }
            Name = row[0];
            weapon_type = row[1];
            // Percent text becomes a fraction: "25%" gives 0.25, and a plain number is also
            // divided by 100.
            crit_chance = float.Parse(row[2].TrimEnd('%'), CultureInfo.InvariantCulture) / 100;
            crit_power = float.Parse(row[3], CultureInfo.InvariantCulture);
            attack_speed = float.Parse(row[4], CultureInfo.InvariantCulture);
            multishot = float.Parse(row[5], CultureInfo.InvariantCulture);
            magazine = float.Parse(row[6], CultureInfo.InvariantCulture);
            reload = float.Parse(row[7], CultureInfo.InvariantCulture);
            status = float.Parse(row[8].TrimEnd('%'), CultureInfo.InvariantCulture) / 100;
            damage = new Dictionary<string, float>();
            AddDamageIfNotZero("Impact", float.Parse(row[9], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Puncture", float.Parse(row[10], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Slash", float.Parse(row[11], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Heat", float.Parse(row[12], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Cold", float.Parse(row[13], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Electricity", float.Parse(row[14], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Toxin", float.Parse(row[15], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Gas", float.Parse(row[16], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Viral", float.Parse(row[17], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Corrosive", float.Parse(row[18], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Blast", float.Parse(row[19], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Magnetic", float.Parse(row[20], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("Radiation", float.Parse(row[21], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("TrueDamage", float.Parse(row[22], CultureInfo.InvariantCulture));
            AddDamageIfNotZero("VoidDamage", float.Parse(row[23], CultureInfo.InvariantCulture));
            // This is the last column, so the line ending is trimmed off.
            attack_type = row[24].TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Leaves every field at its default, with an empty damage dictionary.
        /// </summary>
        public WeaponStats() { }
    }

}
