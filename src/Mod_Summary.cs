/*
 * Sums the stat bonuses of a set of mods into one WeaponStats, in the shape DPS_Calc reads as
 * total_mod_values. Each mod's parallel Effects and Values lists are walked, and each value is
 * added to the field chosen by its effect string. The plain, "Kill:" and "Conditional:" forms of
 * an effect count the same. After all mods are summed, two name-based overrides are applied: a
 * "Semi" mod and the weapon Lesion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

// This file summates the total stat modifiers from equips
public class Mod_Summary : MonoBehaviour
{
    // Summating Mods
    // This function is accurate
    public static Weapon_Dictionary.WeaponStats Add_To_Mod_Stats(string[] mod_names, Mod_Dictionary mods, string weapon_name){
        
        // Every total starts from the WeaponStats defaults. The damage dictionary is written below
        // without a null check, so WeaponStats must create it.
        Weapon_Dictionary.WeaponStats total_mod = new Weapon_Dictionary.WeaponStats();
            
        // Iterating through every mod
        foreach (var key in mod_names)
        {
            
            // Parsing out the effects and values
            List<string> mod_effect_array = mods.mod_list[key].Effects;
            // Values is read by the same index as Effects, so a Values list shorter than Effects
            // throws. A mod name missing from mod_list throws at the lookup above.
            List<float> value_array = mods.mod_list[key].Values;
            for (int i = 0; i < mod_effect_array.Count; i++)
            {
                // Effect strings that match no case are skipped without error.
                switch (mod_effect_array[i])
                {
                    case "Crit Chance":
                    case "Kill: Crit Chance":
                    case "Conditional: Crit Chance":
                        // Bonuses simply add: two mods with 1.2 and 0.6 crit chance give 1.8.
                        total_mod.crit_chance += value_array[i];  // Achieving this by reference
                        break;
                    case "Crit Damage":
                    case "Kill: Crit Damage":
                    case "Conditional: Crit Damage":
                        total_mod.crit_power += value_array[i];
                        break;
                    case "Status":
                    case "Kill: Status":
                    case "Conditional: Status":
                        total_mod.status += value_array[i];
                        break;
                    case "Status Stack Damage":
                    case "Kill: Status Stack Damage":
                    case "Conditional: Status Stack Damage":
                        total_mod.status_stack_damage += value_array[i];
                        break;
                    case "Damage":
                        total_mod.damage_boost += value_array[i];
                        break;
                    case "Combo Crit Chance":
                        total_mod.combo += value_array[i];
                        break;
                    case "Status Duration":
                        total_mod.status_duration += value_array[i];
                        break;
                    case "Fire Rate":
                    case "Kill: Fire Rate":
                    case "Conditional: Fire Rate":
                        total_mod.attack_speed += value_array[i];
                        break;
                    case "Multishot":
                    case "Kill: Multishot":
                    case "Conditional: Multishot":
                        total_mod.multishot += value_array[i];
                        break;
                    case "Magazine":
                        total_mod.magazine += value_array[i];
                        break;
                    case "Reload":
                        total_mod.reload += value_array[i];
                        break;
                    case "Bane":
                        total_mod.bane += value_array[i];
                        break;
                    case "Punch Through":
                        total_mod.punch_through += value_array[i];
                        break;
                    case "Status Damage":
                        total_mod.status_damage += value_array[i];
                        break;
                    case "Impact":
                    case "Puncture":
                    case "Slash":
                    case "Cold":
                    case "Electricity":
                    case "Heat":
                    case "Toxin":
                    case "Blast":
                    case "Corrosive":
                    case "Gas":
                    case "Magnetic":
                    case "Radiation":
                    case "Viral":
                        // Per-element bonuses build up under the same names DPS_Calc looks up.
                        // GetValueOrDefault supplies 0 the first time, so 0.9 Heat plus 0.6 Heat
                        // gives 1.5.
                        total_mod.damage[mod_effect_array[i]] = total_mod.damage.GetValueOrDefault(mod_effect_array[i]) + value_array[i];
                        break;
                }
            }
        
            
            
        }


        // Couldn't have gotten defines to work for "Auxilary_Data.Check_Attack_Speed_Reset_Weapons()" to work in other files
        // Lesion.Toxin + 1; Lesion.attackspeed + 15%
        if (mod_names.Any(mod => mod.Contains("Semi"))){
            // Any mod whose name contains "Semi" drops every fire rate bonus summed so far,
            // because this runs after the loop.
            total_mod.attack_speed = 0;
        }
        if (weapon_name == "Lesion"){
            // Added after the Semi reset, so Lesion with a Semi mod ends with attack_speed 0.15.
            total_mod.attack_speed += 0.15f;
            // Adds 1 to Toxin on top of any Toxin mods, for example 0.9 becomes 1.9.
            total_mod.damage["Toxin"] = total_mod.damage.GetValueOrDefault("Toxin") + 1;
        }

        return total_mod;
        
    }
}
