/*
 * Adds a user-defined foe from a form. When three distinct types are chosen, it appends the foe to
 * the calculator's Foe_List and to both foe dropdowns, appends a row to foes.csv, then clears the
 * form.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;

public class Add_Foe : MonoBehaviour
{
    public Cascadia_Empowered_Calc main_script;
    public TMP_Dropdown[] Type;
    public TMP_InputField Name;
    public TMP_InputField[] Stats;

    public void User_Added_Foe()
    {
        // Distinct types are required because they become keys of one dictionary, where a repeated
        // key would throw; with any repeat the click does nothing.
        if (Type[0].value != Type[1].value && Type[0].value != Type[2].value && Type[1].value != Type[2].value)
        {
            // The first two types get 1.5 and the third gets 0.5. int.Parse throws on empty or
            // non-numeric stats, and that happens before anything is added.
            main_script.Foe_List.Add(new Foe_Temps(weakness: new Dictionary<string, float>
                {
                    { Type[0].options[Type[0].value].text, 1.5f },
                    { Type[1].options[Type[1].value].text, 1.5f },
                    {Type[2].options[Type[2].value].text, 0.5f }
                },
            name: Name.text, HP: int.Parse(Stats[0].text), shields: int.Parse(Stats[1].text), armor: int.Parse(Stats[2].text)));
            main_script.foe_selection.options.Add(new TMP_Dropdown.OptionData(Name.text));
            main_script.foe_selection2.options.Add(new TMP_Dropdown.OptionData(Name.text));

            using (StreamWriter f = new StreamWriter(@"Assets/Resources/foes.csv", true))
            {
                string foe_types = Type[0].options[Type[0].value].text + "," + Type[1].options[Type[1].value].text + "," +  Type[2].options[Type[2].value].text;
                // The column order matches what Foe_Temps.Foe_List reads back: name, three types,
                // HP, shields, armour.
                f.WriteLine(string.Format("{0},{1},{2},{3},{4}", Name.text, foe_types, int.Parse(Stats[0].text), int.Parse(Stats[1].text), int.Parse(Stats[2].text)));
            }

            foreach(TMP_Dropdown drop in Type)
            {
                drop.value = 0;
            }
            Name.text = string.Empty;
            foreach (TMP_InputField field in Stats)
            {
                field.text = string.Empty;
            } 
        }
    }
}
