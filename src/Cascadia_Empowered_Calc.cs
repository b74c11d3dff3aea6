/*
 * Finds the weapon and mod combination that kills the selected foe fastest. Start loads weapon and
 * foe data and fills the foe dropdowns, and Mod_Set_Swap picks the active mod dictionary for the
 * weapon type. Set_Mod_List copies the UI inputs into shared fields (capacity, armour strip, foe,
 * keyList, weapon types, best time) and only then calls Perfect_Sim. Perfect_Sim walks each
 * eligible weapon, enumerates mod combinations, filters out invalid ones and scores the rest with
 * DPS_Calculations.DPS_Calc. Mod_Set_Swap must run before Set_Mod_List, because keyList is copied
 * from the active dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using System.Linq;

public class Cascadia_Empowered_Calc : MonoBehaviour
{    
    public Slider loading_bar;
    public Weapon_Dictionary the_weapon_list;
    /// <summary>
    /// Active mod dictionary chosen by Mod_Set_Swap; its key order defines both keyList and the
    /// pre-set dropdown options.
    /// </summary>
    Mod_Dictionary the_mod_list;
    System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
    /// <summary>
    /// Mod names copied from the_mod_list by Set_Mod_List. Every combination is a list of indexes
    /// into this list, and pre-set dropdown value v maps to keyList[v - 1] because both come from
    /// the same dictionary's keys after a leading "None".
    /// </summary>
    private List<string> keyList;
    /// <summary>
    /// Target of the current run: either one foe, or two merged by Foe_Temps.CombineFoeUnits.
    /// </summary>
    private Foe_Temps foe;
    /// <summary>
    /// Weapon type strings allowed in the current run, set by Set_Mod_List from the weapon type
    /// dropdown.
    /// </summary>
    private HashSet<string> weapon_types_to_compare;

    public TMP_InputField[] weapon_selections;
    public TMP_Dropdown weapon_type_input;
    public TMP_Dropdown foe_selection;
    public TMP_Dropdown foe_selection2;

    public TMP_InputField mod_capacity_input;
    public TMP_InputField mod_slots;
    public TMP_InputField combo_input;
    public TMP_InputField external_armour_strip;

    public Toggle conditional_mods;
    public Toggle sim_all_bool;
    public TMP_Text[] Top_Values;
    /// <summary>
    /// Index array of the best combination so far. Each test call gets a fresh array from ToArray,
    /// so later recursion does not alter the stored one.
    /// </summary>
    int[] top_mod_list;
    /// <summary>
    /// Overwritten by Set_Mod_List on every run, with 70 when the input does not parse.
    /// </summary>
    public int mod_capacity = 90;
    /// <summary>
    /// Best kill time so far, in seconds. It is reset to 10000 at each run, so the first real
    /// result below that becomes the best.
    /// </summary>
    float top_kill_time = 10000;
    /// <summary>
    /// Armour strip as a fraction: the input "25%" becomes 0.25.
    /// </summary>
    float external_strip;

    public GameObject mod_display;
    public GameObject Text_Header;
    public TMP_Dropdown[] pre_set_mods;

    /// <summary>
    /// Per-type caches, filled on first use by Mod_Set_Swap, so each type is parsed at most once
    /// while this component lives. A mod hidden through Dont_Have afterwards stays in any
    /// dictionary that is already cached.
    /// </summary>
    Mod_Dictionary mods_rifle = null;
    Mod_Dictionary mods_shotgun = null;
    Mod_Dictionary mods_secondary = null;
    Mod_Dictionary mods_melee = null;
    /// <summary>
    /// Weapon names that turn on the high_recoil flag passed to DPS_Calc.
    /// </summary>
    HashSet<string> high_recoil_pistols;

    /// <summary>
    /// Shares its indexes with foe_selection, and with foe_selection2 offset by one for the leading
    /// "None". Add_Foe appends to all three together, which keeps them aligned.
    /// </summary>
    public List<Foe_Temps> Foe_List;

    /// <summary>
    /// Builds the foe dropdowns from Foe_List so their order matches it. Calling Mod_Set_Swap last
    /// ensures the_mod_list and the pre-set dropdowns exist before any run.
    /// </summary>
    void Start()
    {
        the_weapon_list = new Weapon_Dictionary(Resources.Load<TextAsset>("weapon_data").text);
        Foe_List = Foe_Temps.Foe_List(Resources.Load<TextAsset>("foes").text);
        List<string> foe_names = Foe_List.Select(f => f.name).ToList();
        foe_selection.ClearOptions();
        foe_selection.AddOptions(foe_names);
        foe_selection2.ClearOptions();
        foe_selection2.options.Add(new TMP_Dropdown.OptionData("None"));
        foe_selection2.AddOptions(foe_names);
        high_recoil_pistols = new HashSet<string> { "Sheev" };
        Mod_Set_Swap();
    }
    
    /// <summary>
    /// Destroys the existing children of Text_Header, then places one mod_display copy per index,
    /// starting at world y 930 and stepping down by 100, so the third mod sits at 730. Each copy
    /// needs a child named "Text (TMP)" that holds a TMP_Text. The names are also returned joined
    /// with newlines, for Top_Values[1].
    /// </summary>
    string Return_String_For_Debug(int[] index)   // Convert the sim results into a display for the end user
    {
        int y_pos = 930;
        foreach (Transform child in Text_Header.transform)  //Empty the display
        {
            Destroy(child.gameObject);
        }
        string return_string = "";
        foreach (int i in index)
        {
            return_string += keyList[i] + "\n";
            GameObject new_text_box = Instantiate(mod_display, Text_Header.transform);
            new_text_box.transform.SetParent(Text_Header.transform);
            new_text_box.transform.Find("Text (TMP)").gameObject.GetComponent<TMP_Text>().text = keyList[i];
            Vector3 new_pos = new_text_box.transform.position;
            new_pos.y = y_pos;
            new_text_box.transform.position = new_pos;
            y_pos -= 100;
        }
        return return_string;
    }

    /// <summary>
    /// size is the slot count from the UI, and chosen pre-sets fill slots first: with 7 slots and
    /// two pre-sets, five more mods are searched. The pre-set list seeds every combination. Relies
    /// on keyList, foe, weapon_types_to_compare, mod_capacity and top_kill_time already being set
    /// by Set_Mod_List.
    /// </summary>
    public void Perfect_Sim(int size) //Runs Simulation
    {
        //Get Pre-sets into a list
        List<int> pre_set_list = new List<int>();
        foreach (TMP_Dropdown item in pre_set_mods)
        {
            if (item.value != 0)
            {
                size -= 1;  // Remove one from the total mod slots
                // Dropdown value 0 is "None", so value v refers to keyList[v - 1].
                pre_set_list.Add(item.value -1);
            }
        }

        // Clamping after the subtraction means pre-sets beyond the slot count give a depth of
        // zero, so only the pre-sets themselves are tested.
        size = Mathf.Clamp(size, 0, 8); // Make sure always within 0-8 mods

        // Set for each eligible weapon just before its search, and read by test through the
        // closure.
        bool high_recoil = false; // Used for Sheev and co to increase max recoil;
        foreach (KeyValuePair<string, Weapon_Dictionary.WeaponStats> entry in the_weapon_list.Weapons)
        {
            //Recursive Function that builds combinations of mods
            void RecursiveCombination(int depth_to_go, int start, List<int> currentCombination)
            {
                // Depth counts the mods still to add; at zero the list holds a full combination,
                // which is then scored.
                if (depth_to_go == 0)
                {
                    test(currentCombination.ToArray());
                    return;
                }

                // Indexes rise strictly from start, so each set is produced once, in ascending
                // order. The bound leaves room for the remaining depth: with 10 mods and depth 3,
                // i stops at 7 so that 8 and 9 can still follow.
                for (int i = start; i < keyList.Count - depth_to_go + 1; i++)
                {
                    // A pre-set mod is already in the list, so it is not added a second time.
                    if (currentCombination.Contains(i))
                    {
                        continue;
                    }
                    currentCombination.Add(i);
                    RecursiveCombination(depth_to_go - 1, i + 1, currentCombination);
                    // Undoing the Add restores the list, so after each weapon's search
                    // pre_set_list again holds only the pre-sets for the next weapon.
                    currentCombination.RemoveAt(currentCombination.Count - 1);
                }
            }

            //Function that compares the mod combos to see if they are valid + DPS simulation
            void test(int[] index)
            {
                // The running total stops at the first mod that pushes it over capacity; a total
                // equal to capacity passes. With capacity 70, costs 30, 25 and 20 reach 75 and are
                // rejected at the third mod.
                int costTotal = 0;
                foreach (int i in index) // Within capacity check
                {
                    costTotal += the_mod_list.mod_list[keyList[i]].ModCost;
                    if (costTotal > mod_capacity)
                    {
                        return;
                    }
                }

                // Converts the indexes to names for the name-based filters below.
                string[] mods_on_gun = new string[index.Length];    //Conditional Mod Check
                int iteration = 0;
                foreach (int i in index)
                {
                    mods_on_gun[iteration] = keyList[i];
                    iteration++;
                }

                // With the toggle off, any mod with an effect text containing "Conditional" or
                // "Kill" rejects the whole combination.
                if (!conditional_mods.isOn)
                {
                    foreach(string mod in mods_on_gun)
                    {
                        if (the_mod_list.mod_list[mod].Effects.Any(effect => effect.Contains("Conditional") || effect.Contains("Kill")))
                        {
                            return;
                        }
                    }
                }

                // This entire chunk allows for only 1 of set mods, and therein checks for Primed counterparts that conflict with normal mods :(
                HashSet<string> set_mods = new HashSet<string>
                {
                    "Pressure",
                    "Fury",
                    "Steel",
                    "Chamber",
                    "Elementalist",
                    "Hell",
                    "Savvy",
                    "Riven"
                };

                // HashSet.Add returns false when a substring was already seen, so a second mod
                // whose name contains the same substring rejects the set. This also limits each
                // combination to one name containing "Riven".
                HashSet <string> currently_has_set = new HashSet<string>();
                foreach (string mod in mods_on_gun)
                {
                    foreach (string set in set_mods)
                    {
                        if (mod.Contains(set))
                        {
                            if (!currently_has_set.Add(set))
                            {
                                return;
                            }
                        }
                    }
                }

                // Check for dupes.
                
                foreach (string mod in new HashSet<string>(mods_on_gun.Where(name => name.StartsWith("Primed"))))     //Finds all the primed variants, so I can then look for the equivelent normals
                {
                    // Strips the "Primed " prefix, so "Primed X" and "X" together are rejected.
                    string normal_counterpart = mod.Replace("Primed ","");
                    if (mods_on_gun.Contains(normal_counterpart))
                    {
                        return;
                    }
                }
                
                
                // Riven Conditionals

                string Riven_on_mod = mods_on_gun.FirstOrDefault(name => name.Contains("Riven"));
                // With "Riven" removed and the rest trimmed, the remainder must appear in the
                // weapon's name, so "Riven Foo" only fits weapons whose name contains "Foo".
                if (Riven_on_mod != null)
                {
                    Riven_on_mod = Riven_on_mod.Replace("Riven","").Trim();
                    if (!entry.Key.Contains(Riven_on_mod))
                    {
                        return;
                    }
                }

                // If Pass, do the command...
                Weapon_Dictionary.WeaponStats temp_weapon = Mod_Summary.Add_To_Mod_Stats(mods_on_gun, the_mod_list, entry.Key);
                // Mod_Summary.Add_To_Mod_Stats builds the modded stats. DPS_Calc gets the base and
                // modded stats plus the current best time, and returns the kill time for this set.
                float current_kill_time = DPS_Calculations.DPS_Calc(the_weapon_list.Weapons[entry.Key], temp_weapon, foe, top_kill_time, external_strip, high_recoil);
                // The strict comparison keeps the earlier combination on ties. Each improvement is
                // written to the UI at once, with entry.Key naming the weapon being searched.
                if (current_kill_time < top_kill_time)
                {
                    top_mod_list = index;
                    top_kill_time = current_kill_time;
                    Top_Values[0].text = "Best Weapon: " + entry.Key;
                    Top_Values[1].text = Return_String_For_Debug(top_mod_list);
                    Top_Values[2].text = "Takes " + top_kill_time.ToString() + " Seconds to kill";
                }
            }

            // Check for particluar Conditionals etc...
            if (entry.Key == weapon_selections[0].text || entry.Key == weapon_selections[1].text || entry.Key == weapon_selections[2].text || sim_all_bool.isOn)
            {
                // A weapon is searched when its name exactly matches one of the three inputs, or
                // sim-all is on, and its type is in weapon_types_to_compare.
                if (weapon_types_to_compare.Contains(entry.Value.weapon_type))
                {
                    high_recoil = high_recoil_pistols.Contains(entry.Key);
                    if (entry.Value.weapon_type == "Melee")
                    {
                        // Writes the combo into the shared weapon entry, so it stays on that
                        // weapon after the run; 4 is used when the input does not parse.
                        the_weapon_list.Weapons[entry.Key].combo = int.TryParse(combo_input.text, out int result) ? result : 4;
                    }
                    // Passes pre_set_list itself as the starting combination, relying on the
                    // restore step in RecursiveCombination.
                    RecursiveCombination(size, 0, pre_set_list);
                }
            }
        }
    }

    /// <summary>
    /// Dropdown values 0 to 3 select rifle, shotgun, secondary or melee mods, and ??= loads a type
    /// only while its cache is null. Any other value leaves the_mod_list unchanged.
    /// </summary>
    public void Mod_Set_Swap ()  //Changes the gun type loaded, load in memory that case
    {
        switch (weapon_type_input.value)
        {
            case 0:
                mods_rifle ??= Load_File.Load_Mods("All_Mods", "Rifle");
                the_mod_list = mods_rifle;
                break;
            case 1:
                mods_shotgun ??= Load_File.Load_Mods("All_Mods", "Shotgun");
                the_mod_list = mods_shotgun;
                break;
            case 2:
                mods_secondary ??= Load_File.Load_Mods("All_Mods", "Secondary");
                the_mod_list = mods_secondary;
                break;
            case 3:
                mods_melee ??= Load_File.Load_Mods("All_Mods", "Melee");
                the_mod_list = mods_melee;
                break;
        }
        // The options are "None" followed by the mod names in dictionary order, matching keyList
        // so that value - 1 indexes it. Rebuilding the options clears any pre-set chosen for the
        // previous type.
        foreach (TMP_Dropdown dropdown in pre_set_mods)
        {
            dropdown.ClearOptions();
            dropdown.options.Add(new TMP_Dropdown.OptionData("None"));
            dropdown.AddOptions(the_mod_list.mod_list.Keys.ToList());
        }
    }

    /// <summary>
    /// Entry point for a run. Reads the inputs with fallbacks (capacity 70, strip 0, slots 7),
    /// resets the best time, resolves the foe and mod list, then runs Perfect_Sim synchronously and
    /// logs how long it took.
    /// </summary>
    public void Set_Mod_List() //Runs Simulation from UI
    {
        loading_bar.value = 0;
        stopwatch.Reset();
        stopwatch.Start();  // Used in debug

        UnityEngine.Debug.Log(weapon_type_input.value); 
        UnityEngine.Debug.Log(weapon_selections[0].text);

        mod_capacity = int.TryParse(mod_capacity_input.text, out int mod_capacity_value) ? mod_capacity_value : 70; //Get mod capacity from string
        external_strip = float.TryParse(external_armour_strip.text.Trim('%'), out float ext_armour_strip_value) ? ext_armour_strip_value / 100 : 0;
        top_kill_time = 10000;
        foe = Foe_List[foe_selection.value];
        // Index 0 of foe_selection2 is "None", so its foes sit one place later than in Foe_List.
        if (foe_selection2.value != 0) //Check if a second foe is present
        {
            foe = Foe_Temps.CombineFoeUnits(foe, Foe_List[foe_selection2.value -1]);
        }

        // All four cases copy the same keys; only the allowed weapon types differ, and the
        // secondary case admits four type strings.
        switch (weapon_type_input.value) // Decide which weapon type to sim
        {
            case 0:
                keyList = new List<string>(the_mod_list.mod_list.Keys);
                weapon_types_to_compare = new HashSet<string> { "Rifle" }; 
                break;
            case 1:
                keyList = new List<string>(the_mod_list.mod_list.Keys);
                weapon_types_to_compare = new HashSet<string> { "Shotgun" };
                break;
            case 2:
                keyList = new List<string>(the_mod_list.mod_list.Keys);
                weapon_types_to_compare = new HashSet<string> { "Pistol", "Dual Pistols", "Throwing", "Secondary" };
                break;
            case 3:
                keyList = new List<string>(the_mod_list.mod_list.Keys);
                weapon_types_to_compare = new HashSet<string> { "Melee" };
                break;
        }
      

        Perfect_Sim(int.TryParse(mod_slots.text, out int mod_slots_value) ? mod_slots_value : 7);

        // Data Outputs
        loading_bar.value = 90; 
        stopwatch.Stop();
        float Sim_Time = stopwatch.ElapsedMilliseconds / 1000.0f;
        // Times of a minute or more are split: 125.5 seconds logs as 2 minutes and 5.50 seconds.
        if (Sim_Time >= 60)
        {
            int minutes = (int)Sim_Time / 60;
            float seconds = Sim_Time % 60;
            UnityEngine.Debug.Log($"It takes {minutes} minutes and {seconds:F2} seconds to sim");
        }
        else
        {
            UnityEngine.Debug.Log($"It takes {Sim_Time:F2} seconds to sim");
        }

    }
}
