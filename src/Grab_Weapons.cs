/*
 * Downloads a JSON array of weapons from the web API at url, parses it into WeaponList objects,
 * and rewrites Assets/Resources/weapon_data.csv with one row per chosen attack before logging
 * every weapon and attack. Grab_Weapons_From_API starts the Call_Weapon_API coroutine, which waits
 * for the request and, on success, calls WriteToCSV and then logs. WriteToCSV keeps only attacks
 * with one of four primary names, or an impact attack that CombineAttacks can merge with its
 * matching explosion attack. Once the file is closed, WriteToCSV destroys button_to_destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.IO;

/// <summary>
/// Damage amounts of one attack, one field per damage type. JsonUtility fills each field from the
/// JSON key with the same name, and a field with no matching key stays 0, which then reaches the
/// CSV and CombineAttacks as 0.
/// </summary>
[Serializable]
public class Damage
{
    public double impact;
    public double puncture;
    public double slash;
    public double heat;
    public double cold;
    public double electric;
    public double toxin;
    public double gas;
    public double viral;
    public double corrosive;
    public double blast;
    public double magnetic;
    public double radiation;
    public double trueDamage;
    public double voidDamage;
}

/// <summary>
/// One named attack mode of a weapon; WriteToCSV uses name to decide whether the attack gets its
/// own row, a merged row or none.
/// </summary>
[Serializable]
public class Attack
{
    public string name;
    public double status_chance;
    public Damage damage;
}

/// <summary>
/// One weapon entry; category and type decide which value goes into the CSV Type column, and
/// attacks is iterated without a null check both when logging and when writing.
/// </summary>
[Serializable]
public class Weapon
{
    public string name;
    public string category;
    public string type;
    public double criticalChance;
    public double criticalMultiplier;
    public double fireRate;
    public int multishot;
    public int magazineSize;
    public double reloadTime;
    public string trigger;
    public List<Attack> attacks;
}

[Serializable]
public class WeaponList
{
    /// <summary>
    /// Filled by wrapping the raw response array in a "weapons" object before parsing.
    /// </summary>
    public Weapon[] weapons;
}

public class Grab_Weapons : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and it can be changed in the Inspector; the request goes to
    /// whatever value is set there.
    /// </summary>
    public string url = "https://api.warframestat.us/weapons";

    public void Grab_Weapons_From_API(){
        // Runs as a coroutine so the request spans frames instead of blocking the current one.
        StartCoroutine(Call_Weapon_API());
    }

    IEnumerator Call_Weapon_API()
    {
        Debug.Log("Started");
        using UnityWebRequest www = UnityWebRequest.Get(url);
        // Suspends the coroutine until the request has finished or failed.
        yield return www.SendWebRequest();
        Debug.Log("finished");
        // On a connection or protocol error only the error is logged: no file is written and the
        // button stays. Every other result goes to the parsing branch.
        if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError(www.error);
        }
        else
        {
            string jsonResponse = www.downloadHandler.text;
            // JsonUtility cannot parse a top-level JSON array, so the text is wrapped in an object
            // whose weapons field matches WeaponList. For example "[{...},{...}]" becomes
            // {"weapons":[{...},{...}]}.
            WeaponList weaponList = JsonUtility.FromJson<WeaponList>("{\"weapons\":" + jsonResponse + "}");

            // The CSV is written, and the button destroyed, before the logging loop runs.
            WriteToCSV(weaponList.weapons);

            foreach (var weapon in weaponList.weapons)
            {
                Debug.Log(string.Format("Name: {0}, Type: {1}, Crit Chance: {2}%, Crit Multiplier: {3}, Fire Rate: {4}, Multishot: {5}, Magazine Size: {6}, Reload Time: {7}", 
                                        weapon.name, weapon.type, weapon.criticalChance, weapon.criticalMultiplier, weapon.fireRate, weapon.multishot, weapon.magazineSize, weapon.reloadTime));

                foreach (var attack in weapon.attacks)
                {
                    Debug.Log(string.Format("Attack: {0}, Status Chance: {1}%", attack.name, attack.status_chance));
                    Debug.Log(string.Format("Impact: {0}, Puncture: {1}, Slash: {2}, Heat: {3}, Cold: {4}, Electric: {5}, Toxin: {6}, Gas: {7}, Viral: {8}, Corrosive: {9}, Blast: {10}, Magnetic: {11}, Radiation: {12}, True: {13}, Void: {14}",
                                            attack.damage.impact, attack.damage.puncture, attack.damage.slash, attack.damage.heat, attack.damage.cold, attack.damage.electric,
                                            attack.damage.toxin, attack.damage.gas, attack.damage.viral, attack.damage.corrosive, attack.damage.blast, attack.damage.magnetic,
                                            attack.damage.radiation, attack.damage.trueDamage, attack.damage.voidDamage));
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the file on each call, writes a fixed 25-column header, then one row per kept
    /// attack. The path is relative, so it resolves against the process working directory.
    /// FormattableString.Invariant keeps '.' as the decimal separator in every culture, so the
    /// numbers never add commas that would shift columns.
    /// </summary>
    void WriteToCSV(Weapon[] weapons)
    {
        // Define path to csv file
        string filePath = @"Assets/Resources/weapon_data.csv";

        // Overwrite the file
        using (StreamWriter writer = new StreamWriter(filePath, false))
        {
            // Write header row
            writer.WriteLine("Name,Type,CritChance,CritMultiplier,FireRate,Multishot,MagazineSize,ReloadTime,StatusChance,Impact,Puncture,Slash,Heat,Cold,Electric,Toxin,Gas,Viral,Corrosive,Blast,Magnetic,Radiation,TrueDamage,VoidDamage,trigger");
            

            // Write data for each weapon
            foreach (Weapon weapon in weapons)
            {
                // A weapon with several primary-named attacks writes several rows with the same
                // weapon name.
                foreach (Attack attack in weapon.attacks){
                    
                    
                    
                    // Handles how projectile combination and such are treated
                    // I have to say this is pretty ugly
                    
                    Attack combo_attack = new Attack(); // instantiating empty attack
                            
                    // Find returns null when no "Arrow Explosion" exists. CombineAttacks then
                    // returns an unnamed Attack, so no merged row is written.
                    if (attack.name == "Arrow Impact"){
                        // Combine impact and explosion to simulate arrows
                        List<Attack> attacks_to_combine = new List<Attack>();
                        attacks_to_combine.Add(attack);
                        attacks_to_combine.Add(weapon.attacks.Find(a => a.name == "Arrow Explosion"));
                        // For example, an impact of 50 plus an explosion of 100 Blast gives one
                        // row with both amounts.
                        combo_attack = CombineAttacks(attacks_to_combine);
                    }
                    else if(attack.name == "Projectile Impact"){
                        // Combine impact and explosion to simulate spinning wheel
                        List<Attack> attacks_to_combine = new List<Attack>();
                        attacks_to_combine.Add(attack);
                        // Same pairing rule for projectile weapons: a missing "Projectile
                        // Explosion" means no merged row.
                        attacks_to_combine.Add(weapon.attacks.Find(a => a.name == "Projectile Explosion"));
                        combo_attack = CombineAttacks(attacks_to_combine);
                    }
                    
                    
                    // Check to make sure it's a weapon or a throwing weapon
                    // The reason why you just don't use type, is because it over categorizes, anything that switches between single and burst fire, for example, gets a different type
                    if (weapon.category != "Secondary" || weapon.type == "Throwing"){
                        
                       
                        // Any other attack name is written only through a merged row. For example,
                        // "Arrow Explosion" never gets a row of its own, but its damage reaches
                        // the file inside the "Arrow Impact" row.
                        if (attack.name == "Normal Attack" || attack.name == "Charged Shot" || attack.name == "Unzoomed" || attack.name == "Beam"){

                            // This branch covers weapons outside the Secondary category and
                            // Throwing-type weapons, with weapon.type in the Type column. Field
                            // order must match the header.
                            writer.WriteLine(FormattableString.Invariant($"{weapon.name},{weapon.type},{weapon.criticalChance},{weapon.criticalMultiplier},{weapon.fireRate},{weapon.multishot},{weapon.magazineSize},{weapon.reloadTime},{attack.status_chance},{attack.damage.impact},{attack.damage.puncture},{attack.damage.slash},{attack.damage.heat},{attack.damage.cold},{attack.damage.electric},{attack.damage.toxin},{attack.damage.gas},{attack.damage.viral},{attack.damage.corrosive},{attack.damage.blast},{attack.damage.magnetic},{attack.damage.radiation},{attack.damage.trueDamage},{attack.damage.voidDamage},{weapon.trigger}"));
                        
                        }
                        else if (combo_attack.name == "Combined Attack"){
                            // Write data for combined attacks
                            writer.WriteLine(FormattableString.Invariant($"{weapon.name},{weapon.type},{weapon.criticalChance},{weapon.criticalMultiplier},{weapon.fireRate},{weapon.multishot},{weapon.magazineSize},{weapon.reloadTime},{combo_attack.status_chance},{combo_attack.damage.impact},{combo_attack.damage.puncture},{combo_attack.damage.slash},{combo_attack.damage.heat},{combo_attack.damage.cold},{combo_attack.damage.electric},{combo_attack.damage.toxin},{combo_attack.damage.gas},{combo_attack.damage.viral},{combo_attack.damage.corrosive},{combo_attack.damage.blast},{combo_attack.damage.magnetic},{combo_attack.damage.radiation},{combo_attack.damage.trueDamage},{combo_attack.damage.voidDamage},{weapon.trigger}"));
                        }
                    }
                    // For all melee weapons, that aren't throwing
                    else{
                        // The else branch is reached only for Secondary-category weapons whose
                        // type is not Throwing. It writes the same columns but puts
                        // weapon.category in the Type column.
                        if (attack.name == "Normal Attack" || attack.name == "Charged Shot" || attack.name == "Unzoomed" || attack.name == "Beam"){

                            writer.WriteLine(FormattableString.Invariant($"{weapon.name},{weapon.category},{weapon.criticalChance},{weapon.criticalMultiplier},{weapon.fireRate},{weapon.multishot},{weapon.magazineSize},{weapon.reloadTime},{attack.status_chance},{attack.damage.impact},{attack.damage.puncture},{attack.damage.slash},{attack.damage.heat},{attack.damage.cold},{attack.damage.electric},{attack.damage.toxin},{attack.damage.gas},{attack.damage.viral},{attack.damage.corrosive},{attack.damage.blast},{attack.damage.magnetic},{attack.damage.radiation},{attack.damage.trueDamage},{attack.damage.voidDamage},{weapon.trigger}"));
                        
                        }
                        else if (combo_attack.name == "Combined Attack"){
                            // Write data for combined attacks
                            writer.WriteLine(FormattableString.Invariant($"{weapon.name},{weapon.category},{weapon.criticalChance},{weapon.criticalMultiplier},{weapon.fireRate},{weapon.multishot},{weapon.magazineSize},{weapon.reloadTime},{combo_attack.status_chance},{combo_attack.damage.impact},{combo_attack.damage.puncture},{combo_attack.damage.slash},{combo_attack.damage.heat},{combo_attack.damage.cold},{combo_attack.damage.electric},{combo_attack.damage.toxin},{combo_attack.damage.gas},{combo_attack.damage.viral},{combo_attack.damage.corrosive},{combo_attack.damage.blast},{combo_attack.damage.magnetic},{combo_attack.damage.radiation},{combo_attack.damage.trueDamage},{combo_attack.damage.voidDamage},{weapon.trigger}"));
                        }   
                    }               
                }
            }
        }
        // Reached only after the using block has flushed and closed the file.
        Debug.Log("Data written to " + filePath);
        Destroy(button_to_destroy);
    }

    /// <summary>
    /// Set in the Inspector; it is destroyed after a successful write.
    /// </summary>
    public GameObject button_to_destroy;
    /// <summary>
    /// Merges a pair of attacks by adding status chance and every damage field. For example, status
    /// chances 0.1 and 0.2 give 0.3, and impact 10 plus 0 gives 10. Only the first two list entries
    /// are read.
    /// </summary>
    private Attack CombineAttacks(List<Attack> attacks)
    {
        Attack attack1 = attacks[0];
        Attack attack2 = attacks[1];
        // A missing partner yields an Attack whose name is null, which fails the "Combined Attack"
        // check in WriteToCSV.
        if (attack1 == null || attack2 == null){
            return new Attack();
        }
        return new Attack
        {
            name = "Combined Attack",
            status_chance = attack1.status_chance + attack2.status_chance,
            damage = new Damage
            {
                impact = attack1.damage.impact + attack2.damage.impact,
                puncture = attack1.damage.puncture + attack2.damage.puncture,
                slash = attack1.damage.slash + attack2.damage.slash,
                heat = attack1.damage.heat + attack2.damage.heat,
                cold = attack1.damage.cold + attack2.damage.cold,
                electric = attack1.damage.electric + attack2.damage.electric,
                toxin = attack1.damage.toxin + attack2.damage.toxin,
                gas = attack1.damage.gas + attack2.damage.gas,
                viral = attack1.damage.viral + attack2.damage.viral,
                corrosive = attack1.damage.corrosive + attack2.damage.corrosive,
                blast = attack1.damage.blast + attack2.damage.blast,
                magnetic = attack1.damage.magnetic + attack2.damage.magnetic,
                radiation = attack1.damage.radiation + attack2.damage.radiation,
                trueDamage = attack1.damage.trueDamage + attack2.damage.trueDamage,
                voidDamage = attack1.damage.voidDamage + attack2.damage.voidDamage
            }
        };
    }
}
