using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// This estimates the time to kill in seconds. It returns 10000 when a physical-damage mod is
/// applied to a weapon with too little of that type.
/// </summary>
public class DPS_Calculations : MonoBehaviour
{


    // This function is accurate
    public static float DPS_Calc(Weapon_Dictionary.WeaponStats _weapon_stats, Weapon_Dictionary.WeaponStats total_mod_values, Foe_Temps foe, float fastest_kill_time, float external_armour_strip, bool recoil_issue = false){
        
        
        // Weapon Data
        
        // Damage
        string[] damage_types = {"Impact", "Puncture", "Slash", "Cold", "Electricity", "Heat", "Toxin", "Blast", "Corrosive", "Gas", "Magnetic", "Radiation", "Viral"};
        // This is the unmodded total of all damage types. Elemental mods are scaled from it, so an
        // elemental mod adds a share of base damage, not of its own type.
        float base_damage = _weapon_stats.damage.Sum(x => x.Value);
        var damage_details = damage_details_calc();
        if (damage_details.Count == 0){
            // The caller reads 10000 as a very bad result, so this build is ranked as the worst.
            return 10000f;  // this tells the model to set the ending fitness to a huge number, and to assign this function a negative fitness
        }
        var modded_flat_damage = damage_details.Sum(x => x.Value);
        float flat_damage_percent_boost = total_mod_values.damage_boost;
        float status_damage_percent_boost = total_mod_values.status_stack_damage;

        
        // Status
        var modded_attacks_per_second = _weapon_stats.attack_speed * (1 + total_mod_values.attack_speed);
        // A magazine of zero means there is no reload, as with melee, so the rate is left as it
        // is.
        if (_weapon_stats.magazine != 0){
            if (recoil_issue){
                // Fire-rate mods are ignored here, but the magazine and reload terms still apply.
                modded_attacks_per_second = _weapon_stats.attack_speed;
            }
            float time_to_empty_magazine = _weapon_stats.magazine * (1 + total_mod_values.magazine) / modded_attacks_per_second;
            float reload_time = _weapon_stats.reload / (1 + total_mod_values.reload);
            // The rate is scaled by the share of time spent firing. For example, 2 s to empty the
            // magazine and 1 s to reload gives 2/3 of the rate.
            modded_attacks_per_second = modded_attacks_per_second * (time_to_empty_magazine / (time_to_empty_magazine + reload_time));
        }

        var modded_multishot = _weapon_stats.multishot * (1 + total_mod_values.multishot);
        // Just assuming that it cant return less than 1 multishot
        modded_multishot = modded_multishot > 1 ? modded_multishot : 1;


        var modded_status_per_second = _weapon_stats.status * (1 + total_mod_values.status) * modded_attacks_per_second * modded_multishot;
        if (_weapon_stats.weapon_type == "Melee"){
            modded_status_per_second = modded_status_per_second * _weapon_stats.combo;
        }

        // This is a multiplier on duration: 1 with no mods, and 1.5 with +0.5.
        var modded_status_duration = 1 + 1 * total_mod_values.status_duration;

        // Setting up throwing weapon boomerang bonus
        float throwing_weapon_boomerang_damage_per_second = 0;
        if (_weapon_stats.weapon_type == "Throwing"){
            if (total_mod_values.damage.ContainsKey("Boom")){
                // 200 is a flat damage per hit, applied only when a "Boom" entry is in the mod
                // damage table.
                throwing_weapon_boomerang_damage_per_second = 200 * modded_attacks_per_second * modded_multishot * (1 + total_mod_values.bane);
            }
        }


        
        // Combining damage types
        Dictionary<string, float> elemental_damage_details = new Dictionary<string, float>(damage_details);
        float total_damage = modded_flat_damage;
        float Percent_Heat = 0;
        float Percent_Corrosive = 0;
        float Percent_Magnetic = 0;
        float Percent_Viral = 0;
        
        // Calculating the percent of the damage in each elemental type, including procs
        if (elemental_damage_details.TryGetValue("Heat", out var heat_damage)){
            Percent_Heat = heat_damage / modded_flat_damage;
        }
        
        // Trying each pairing of base elements and keeping the strongest one
        string[] elements_to_combine = new string[] {"Cold", "Electricity", "Heat", "Toxin"}.Where(element => damage_details.ContainsKey(element)).ToArray();
        if (elements_to_combine.Length > 1){
            // This is a rough time-to-kill used only to rank element pairings. Shields count four
            // times over through the division by 0.25.
            float estimated_kill_time = (foe.health / Armour_Effect_calc(foe.armour, external_armour_strip) + foe.shields / 0.25f) / total_damage / Crit_Boost(0f);
            float best_combo_damage = 0f;
            Dictionary<string, float> best_elemental_damage_details = elemental_damage_details;
            for (int i = 0; i < elements_to_combine.Length; i++){
                for (int j = i + 1; j < elements_to_combine.Length; j++){
                    elemental_damage_details = new Dictionary<string, float>(damage_details);
                    string status_1 = "";
                    string status_2 = "";

                    HashSet<int> excludedIndices = new HashSet<int>{i, j};
                    // The set holds 0 to 3 no matter how many elements exist, so with three
                    // elements index 3 can show up in the leftover pair.
                    IEnumerable<int> allIndices = new HashSet<int>{0, 1, 2, 3};
                    IEnumerable<int> unusedIndices = allIndices.Except(excludedIndices);
                    int[] unusedArray = unusedIndices.ToArray();
                    if (elements_to_combine.Length <= 3){
                        // With three elements or fewer, the leftover pair is forced to index 0
                        // twice, so it can never match two different base elements.
                        unusedArray[0] = 0;
                        unusedArray[1] = 0;
                    }

                    Tuple<string, string, string>[] combinations = {
                        Tuple.Create("Blast", "Cold", "Heat"),
                        Tuple.Create("Corrosive", "Electricity", "Toxin"),
                        Tuple.Create("Gas", "Heat", "Toxin"),
                        Tuple.Create("Magnetic", "Cold", "Electricity"),
                        Tuple.Create("Radiation", "Heat", "Electricity"),
                        Tuple.Create("Viral", "Cold", "Toxin")
                    };

                    // Every recipe is checked in turn, so one pass can form two combos at once:
                    // the chosen pair and the leftover pair.
                    foreach (var combination in combinations) {
                        combine_elemental_damage(combination.Item1, combination.Item2, combination.Item3);
                    }
                    void combine_elemental_damage(string combo, string base1, string base2){
                        if ((elements_to_combine[i] == base1 && elements_to_combine[j] == base2)
                        || (elements_to_combine[j] == base1 && elements_to_combine[i] == base2)
                        || (elements_to_combine[unusedArray[0]] == base1 && elements_to_combine[unusedArray[1]] == base2)
                        || (elements_to_combine[unusedArray[1]] == base1 && elements_to_combine[unusedArray[0]] == base2)){
                            
                            if (damage_details.TryGetValue(combo, out var existing_combo_damage)){
                                // A combo the weapon already had keeps its own damage, and the two
                                // bases are added on top of it.
                                elemental_damage_details[combo] = existing_combo_damage + elemental_damage_details[base1] + elemental_damage_details[base2];
                            }
                            else{
                                // This status didn't exist before
                                elemental_damage_details.Add(combo, elemental_damage_details[base1] + elemental_damage_details[base2]);
                            }
                            // I guess you can't proc base elemental damage if it is fully used to make a combo, HOw does that make sense
                            elemental_damage_details.Remove(base1);
                            // Both bases are removed once they are used, so the same base element
                            // cannot take part in a second recipe.
                            elemental_damage_details.Remove(base2);
                            if (status_1.Length <= 0){
                                status_1 = combo;
                            }
                            else{
                                status_2 = combo;
                            }
                                
                        }
                    }
                    
                    // The stored percentages are used here, so Corrosive is still 0 during the
                    // search and only Heat affects armour stripping.
                    float combo_damage = (Elemental_Damage_Per_Second(estimated_kill_time) + total_damage + Damage_Taken_Modifiers()) * Crit_Boost(0f) * Armour_Effect_calc(foe.armour, Armour_Strip(estimated_kill_time, Percent_Heat, Percent_Corrosive));
                    if (combo_damage > best_combo_damage){
                        best_combo_damage = combo_damage;
                        best_elemental_damage_details = elemental_damage_details;
                    }
                }
            }
            elemental_damage_details = best_elemental_damage_details;
            // Heat that went into a combo is no longer there to strip armour.
            if (!elemental_damage_details.ContainsKey("Heat")){
                Percent_Heat = 0;
            }
        }
        

        if (elemental_damage_details.TryGetValue("Corrosive", out var corrosive_damage)){
            Percent_Corrosive = corrosive_damage / modded_flat_damage;
        }
        if (elemental_damage_details.TryGetValue("Magnetic", out var magnetic_damage)){
            Percent_Magnetic = magnetic_damage / modded_flat_damage;
        }
        if (elemental_damage_details.TryGetValue("Viral", out var viral_damage)){
            Percent_Viral = viral_damage / modded_flat_damage;
        }
        // Foe damage-type modifiers are applied once, using the chosen element dictionary, so this
        // must run after the pairing search.
        total_damage += Damage_Taken_Modifiers();

        
        
        
        
        
        // Calculating End Time
        // The reason for this odd loop, instead of the A+Ax equation is because the damage is different every second, and status' end.
        float second = 0;
        float health_and_shields = foe.health + foe.shields;
        damage_details.TryGetValue("Slash", out var _damage_details_slash);
        
        // The loop steps one second at a time because status effects change the damage dealt each
        // second.
        while (health_and_shields > 0){
            float time_based_damage = total_damage;
            time_based_damage += Elemental_Damage_Per_Second(second);

            
            // Heat and Corrosive Armour Stripping are discounted here
            time_based_damage *= Armour_Effect_calc(foe.armour, Armour_Strip(second, Percent_Heat, Percent_Corrosive));

            
            // Slashing is discounted here

            if (_damage_details_slash > 0){
                // Slash damage is added after the armour factor, so it ignores armour but is still
                // scaled by the crit factor.
                time_based_damage += base_damage * Damage_Type_Effects.Slash_Effect(modded_status_per_second, _damage_details_slash/modded_flat_damage, second, modded_status_duration) / modded_multishot / modded_attacks_per_second;
                // This is added after base damage because base damage needs to be affected by heat and corrosive, but slash damage doesn't
            }



            time_based_damage *= Crit_Boost(second);
            
            // Adding up extra throwing boomerang damage
            time_based_damage += throwing_weapon_boomerang_damage_per_second;  // This is clamped and summed

            
            second++;
            
            // Taking damage away from health and shields
            health_and_shields -= time_based_damage;
            
            // If, remaining health was exceeded, calculate how much of the last second was needed, and account for that
            if (health_and_shields < 0){
                // The overshoot is negative, so this pulls the time back to the fractional moment
                // of death. For example, −50 HP at 100 DPS gives 0.5 s less.
                second += health_and_shields/time_based_damage;  // remember remaining haelth is negative to indicate the number of seconds you can add
                health_and_shields = 0;
            }
            
            
            // This is a limiter to 7 seconds upon the end of status duration, along with a limiter to prevent the weapon from killing the enemy past a certain point
            // This is a very poor excuse to save work, as an alternative should be to make a lookup tables for when each elemental damage type stops adding damage and saving that time value
            if (second > 7 * modded_status_duration){
                // After 7 status durations the rest is extrapolated at the current rate. Melee
                // weapons are exempt until their combo estimate reaches 12.
                if (!(_weapon_stats.weapon_type == "Melee" &&
                    _weapon_stats.combo * second * modded_attacks_per_second / 20 < 12)
                    ){
                    // This adds the remaining health divided by the current DPS and then ends the
                    // loop.
                    second += health_and_shields/time_based_damage;
                    health_and_shields = 0;
                }
            }
            
        }
        
        return second;
        
        
        // Calculating the modded damage of each damage type
        Dictionary<string, float> damage_details_calc(){
            Dictionary<string, float> details = new Dictionary<string, float>();
            foreach (var damage_type in damage_types){
                if (total_mod_values.damage.TryGetValue(damage_type, out var mod_value)){
                    if (damage_type == "Impact" || damage_type == "Puncture" || damage_type == "Slash"){
                        // Physical mods only count when the weapon already deals enough of that type
                        if (!_weapon_stats.damage.TryGetValue(damage_type, out var weapon_value) || weapon_value <= 0.2 * base_damage){
                            // A physical mod on a type that is missing, or at most 20% of base
                            // damage, makes the whole result empty, which triggers the 10000
                            // return.
                            return new Dictionary<string, float>();
                        }
                        details.Add(damage_type, weapon_value * (1 + mod_value));
                    }
                    else{
                        // An elemental mod adds base damage times the mod, on top of any innate
                        // damage of that type.
                        details.Add(damage_type, base_damage * mod_value + (_weapon_stats.damage.TryGetValue(damage_type, out var base_value) ? base_value : 0));
                    }
                }
                else if (_weapon_stats.damage.TryGetValue(damage_type, out var unmodded_value)){
                    details.Add(damage_type, unmodded_value);
                }
            }
            return details;
        }
        
        // Calculating flat damage and status stack damage boost
        float Flat_Damage_Percent_Boost_Calc(float second = 0){
            // The status-stack bonus is capped at 6 stacks, worked out from status procs per
            // second × time × duration.
            return 1 + flat_damage_percent_boost + status_damage_percent_boost * Mathf.Clamp(modded_status_per_second * second * modded_status_duration, 0f, 6f);
        }
        
        // Elemental damage
        float Elemental_Damage_Per_Second(float second){
            float Elemental_DPS = 0;
            string[] elements = {"Electricity", "Heat", "Toxin", "Gas", "Blast"};
            foreach (var element in elements) {
                if (elemental_damage_details.TryGetValue(element, out var _value)) {
                    // Gas and Blast use a boost of 1, and so do elements that have no mod.
                    var boost = total_mod_values.damage.TryGetValue(element, out var _boost) && element != "Gas" && element != "Blast" ? _boost : 1;
                    Elemental_DPS += base_damage * boost * Damage_Type_Effects.Elemental_Damage_Effect(modded_status_per_second, _value / modded_flat_damage, second, modded_status_duration);
                }
            }
            if (Elemental_DPS != 0){
                // The per-hit factors are taken back out here, because Crit_Boost multiplies by
                // multishot and attack rate again later.
                Elemental_DPS /= modded_multishot;  // becasue of how the work, the effect take into account multishot
                Elemental_DPS /= modded_attacks_per_second;
                Elemental_DPS *= 1 + total_mod_values.bane;
                Elemental_DPS *= total_mod_values.status_damage;
            }
            return Elemental_DPS;
        }
        
        // Calculating crit
        float Crit_Boost(float second = 0){
            // Combo counts up one step per 20 hits, capped at 12. Puncture's status effect adds to
            // crit chance.
            float value = 1 * modded_multishot * modded_attacks_per_second * Flat_Damage_Percent_Boost_Calc(second) * (1 + total_mod_values.bane)* Magnetic_Viral(Percent_Magnetic, Percent_Viral, second) * (1 + (_weapon_stats.crit_chance * (1 + total_mod_values.crit_chance + total_mod_values.combo * Mathf.Clamp(_weapon_stats.combo * second * modded_attacks_per_second / 20f, 0f, 12f)) + Damage_Type_Effects.Puncture_Effect(modded_status_per_second, (damage_details.TryGetValue("Puncture", out var _value) ? _value : 0) / modded_flat_damage, second, modded_status_duration)) * (_weapon_stats.crit_power * (1 + total_mod_values.crit_power)));
            if (_weapon_stats.combo > 0){
                value *= _weapon_stats.combo;
                // Melee combo also scales damage by up to 12 × 4.45 × 0.25 × the combo mod.
                value *= (1 + 0.25f * total_mod_values.combo * Mathf.Clamp(_weapon_stats.combo * second * modded_attacks_per_second / 20f, 0f, 12f) * 4.4500003f); // 4.45 is the max number on average
            }
            return value;
        }
        
        // Calculating Magnetic Viral Effect
        float Magnetic_Viral(float Magnetic, float Viral, float second = 0){
            float value = 1;
            if (Magnetic != 0){
                value += Damage_Type_Effects.Magnetic_Viral_Effect(modded_status_per_second, Magnetic, second, modded_status_duration) * foe.shields_percent;
            }
            if (Viral != 0){
                value += Damage_Type_Effects.Magnetic_Viral_Effect(modded_status_per_second, Viral, second, modded_status_duration) * foe.health_percent;
            }
            return value;
        }
        
        // Calculating Armour Strip Effect
        float Armour_Strip(float second, float heat, float corrosive){
            float value = external_armour_strip;
            if (heat != 0){
                value += Damage_Type_Effects.Heat_Armour_Effect(modded_status_per_second, heat, second, modded_status_duration);
            }
            if (corrosive != 0){
                value += Damage_Type_Effects.Corrosive_Effect(modded_status_per_second, corrosive, second, modded_status_duration);
            }
            return value;
        }
        
        // Elemental_Damage_Taken_Modifiers
        float Damage_Taken_Modifiers(){
            var output = 0f;
            foreach (var damage_type in foe.damage_taken_modifiers) {
                if (elemental_damage_details.TryGetValue(damage_type.Key, out var damageValue)) {
                    output += damageValue * (damage_type.Value - 1);
                }
            }
            return output;
        }
    }
    
    
    // Calculating Armour Effect
    static float Armour_Effect_calc(float armour, float reduction){
        // Armour is capped at 2700. At the cap the multiplier is 0.1; with 675 armour it is 1 −
        // 0.9 × 0.5 = 0.55.
        return 1 - 0.90f * Mathf.Sqrt(Mathf.Clamp(armour - armour * reduction, 0, 2700) / 2700);
    }
}
