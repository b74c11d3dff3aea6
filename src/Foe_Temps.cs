/*
 * Holds one enemy's armour, health, shields and per-damage-type multipliers. Foe_List parses the
 * foes CSV into instances, the public constructor derives health and shield fractions, and
 * CombineFoeUnits merges two foes into one target.
 */
using System.Collections.Generic;
using System.Linq;

public class Foe_Temps
{
    /// <summary>
    /// Used only by CombineFoeUnits, which fills in the fields itself.
    /// </summary>
    private Foe_Temps()
    {
    }

    public string name;
    public int armour;
    public int health;

    public int shields;
    public float health_percent;
    public float shields_percent;
    public Dictionary<string, float> damage_taken_modifiers = new Dictionary<string, float>();

    /// <summary>
    /// With 300 HP and 100 shields, health_percent is 0.75 and shields_percent is 0.25 / 0.75 =
    /// 0.333.
    /// </summary>
    public Foe_Temps(Dictionary<string, float> weakness, string name, int HP, int shields, int armor = 0)
    {
        this.name = name;
        damage_taken_modifiers = weakness;
        armour = armor;
        health = HP;
        this.shields = shields;
        health_percent = (float)HP / (HP + shields);
        shields_percent = ((float)shields / (HP + shields))/0.75f;
    }

    /// <summary>
    /// Health and shields add, and armour is the truncated integer mean. Multipliers on both foes
    /// are averaged, so 1.5 and 0.5 give 1.0; a multiplier of 1.5 listed only on the first foe
    /// gives (1.5 + 1) / 2 = 1.25.
    /// </summary>
    public static Foe_Temps CombineFoeUnits(Foe_Temps unit1, Foe_Temps unit2)
    {
        /*
        For Combining two foes for Eidolon & Orb of Vellum.
        */
        Foe_Temps unit3 = new Foe_Temps
        {
            name = unit1.name + "-" +unit2.name,
            armour = (unit1.armour + unit2.armour) / 2,
            health = unit1.health + unit2.health,
            shields = unit1.shields + unit2.shields,
            damage_taken_modifiers = new Dictionary<string, float>()
        };

        // Combine damage_taken_modifiers
        foreach (var kvp in unit1.damage_taken_modifiers)
        {
            if (!unit3.damage_taken_modifiers.ContainsKey(kvp.Key))
            {
                unit3.damage_taken_modifiers[kvp.Key] = 0f;
            }
            unit3.damage_taken_modifiers[kvp.Key] += kvp.Value;
        }

        foreach (var kvp in unit2.damage_taken_modifiers)
        {
            if (!unit3.damage_taken_modifiers.ContainsKey(kvp.Key))
            {
                unit3.damage_taken_modifiers[kvp.Key] = 0f;
            }
            unit3.damage_taken_modifiers[kvp.Key] += kvp.Value;
        }

        foreach (var key in unit3.damage_taken_modifiers.Keys.ToList())
        {
            // Modifiers are summed and then halved. A type listed on only one foe is averaged with
            // the other foe's neutral 1.
            if (!unit1.damage_taken_modifiers.ContainsKey(key) || !unit2.damage_taken_modifiers.ContainsKey(key))
            {
                unit3.damage_taken_modifiers[key] += 1;
            }
            unit3.damage_taken_modifiers[key] = unit3.damage_taken_modifiers[key] / 2;
        }

        // Calculate health_percent and shields_percent
        unit3.health_percent = (float)unit3.health / (unit3.health + unit3.shields);
        unit3.shields_percent = ((float)unit3.shields / (unit3.health + unit3.shields))/0.75f;

        return unit3;
    }

    /// <summary>
    /// Skips row 0, the header, and the final split piece, which is empty after a trailing newline.
    /// The columns are name, two types at 1.5, one type at 0.5, HP, shields and armour, the same
    /// order Add_Foe writes. A row that repeats a type throws on the duplicate dictionary key.
    /// </summary>
    public static List<Foe_Temps> Foe_List(string file_string)
    {
        List<Foe_Temps> return_list = new List<Foe_Temps>();
        string[] all_foes = file_string.Split('\n');
        for(int i = 1; i < all_foes.Length -1; i++)
        {
            string[] foe = all_foes[i].Split(',');
            return_list.Add(new Foe_Temps(new Dictionary<string, float>
                {
                    { foe[1], 1.5f },
                    { foe[2], 1.5f },
                    {foe[3], 0.5f }
                },
            name: foe[0], HP: int.Parse(foe[4]), shields: int.Parse(foe[5]), armor: int.Parse(foe[6])));

        }
        return return_list;
    }


}
