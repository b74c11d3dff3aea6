/*
 * Colours this input's Image green when its text exactly matches a weapon name in the calculator's
 * table, and red otherwise; Perfect_Sim uses the same exact match to pick weapons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Weapon_Valid : MonoBehaviour
{
    public Cascadia_Empowered_Calc weapon_list_holder;
    public void Change_Colour()
    {
        if (!weapon_list_holder.the_weapon_list.Weapons.ContainsKey(this.gameObject.GetComponent<TMP_InputField>().text))
        {
            this.gameObject.GetComponent<Image>().color = Color.red;
        } else
        {
            this.gameObject.GetComponent<Image>().color = Color.green;
        }
    }
}
