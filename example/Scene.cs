// Plays the part of the calculator's scene: builds the objects it holds and wires their fields,
// calls their Start as the engine does, and turns typed lines into the events its controls send.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public const string help = @"Events (the rest of the line is the value):
  set NAME TEXT      type into a field: weapon1 weapon2 weapon3 capacity slots combo strip
                     foe_name foe_hp foe_shields foe_armour
  pick NAME OPTION   choose a dropdown option by its text or number: type foe foe2
                     preset1 preset2 preset3 foe_type1 foe_type2 foe_type3
  toggle NAME on|off conditional simall
  click NAME         simulate add_foe fetch renew quit
  hide N             the button on row N of the result panel
  show               the whole screen
";
    public GameObject canvas = new GameObject("Canvas");
    public Cascadia_Empowered_Calc calc;
    public Grab_Weapons grab;
    public Dictionary<string, TMP_InputField> fields = new Dictionary<string, TMP_InputField>();
    public Dictionary<string, TMP_Dropdown> dropdowns = new Dictionary<string, TMP_Dropdown>();
    Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
    Dictionary<string, (GameObject button, Action on_click)> buttons = new Dictionary<string, (GameObject, Action)>();
    Dictionary<object, Action> on_change = new Dictionary<object, Action>();
    List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

    public Scene()
    {
        calc = Add<Cascadia_Empowered_Calc>("Calculator");
        calc.loading_bar = Add<Slider>("Loading Bar");
        calc.weapon_selections = new TMP_InputField[3];
        for (int i = 0; i < 3; i++)
        {
            TMP_InputField weapon = Field("weapon" + (i + 1));
            weapon.gameObject.AddComponent<Image>().color = new Color(1, 1, 1);
            Weapon_Valid valid = weapon.gameObject.AddComponent<Weapon_Valid>();
            valid.weapon_list_holder = calc;
            on_change[weapon] = valid.Change_Colour;
            calc.weapon_selections[i] = weapon;
        }
        calc.weapon_type_input = Dropdown("type", new[] { "Rifle", "Shotgun", "Secondary", "Melee" }, calc.Mod_Set_Swap);
        calc.foe_selection = Dropdown("foe", new string[0]);
        calc.foe_selection2 = Dropdown("foe2", new string[0]);
        calc.mod_capacity_input = Field("capacity");
        calc.mod_slots = Field("slots");
        calc.combo_input = Field("combo");
        calc.external_armour_strip = Field("strip");
        calc.conditional_mods = toggles["conditional"] = Add<Toggle>("conditional");
        calc.sim_all_bool = toggles["simall"] = Add<Toggle>("simall");
        calc.Top_Values = new[] { Add<TMP_Text>("Best Weapon"), Add<TMP_Text>("Best Mods"), Add<TMP_Text>("Kill Time") };
        calc.Text_Header = new GameObject("Text_Header");
        calc.Text_Header.transform.SetParent(canvas.transform);
        calc.pre_set_mods = new[] { Dropdown("preset1", new string[0]), Dropdown("preset2", new string[0]), Dropdown("preset3", new string[0]) };
        // The prefab of a result row: its text, and the button that hides that mod.
        calc.mod_display = new GameObject("Mod Display");
        GameObject row_text = new GameObject("Text (TMP)");
        row_text.transform.SetParent(calc.mod_display.transform);
        calc.mod_display.AddComponent<Dont_Have>().mod_name = row_text.AddComponent<TMP_Text>();
        Button("simulate", calc.Set_Mod_List);

        Add_Foe add_foe = Add<Add_Foe>("Add Foe");
        add_foe.main_script = calc;
        string[] damage_types = { "Impact", "Puncture", "Slash", "Cold", "Electricity", "Heat", "Toxin", "Blast", "Corrosive", "Gas", "Magnetic", "Radiation", "Viral" };
        add_foe.Type = new[] { Dropdown("foe_type1", damage_types), Dropdown("foe_type2", damage_types), Dropdown("foe_type3", damage_types) };
        add_foe.Name = Field("foe_name");
        add_foe.Stats = new[] { Field("foe_hp"), Field("foe_shields"), Field("foe_armour") };
        Button("add_foe", add_foe.User_Added_Foe);

        grab = Add<Grab_Weapons>("fetch");
        grab.button_to_destroy = grab.gameObject;
        grab.url = Environment.GetEnvironmentVariable("WEAPONS_API_URL") ?? grab.url;
        buttons["fetch"] = (grab.gameObject, grab.Grab_Weapons_From_API);
        Button("renew", Add<Renew_Mods>("Renew Mods").Renew);
        Button("quit", Add<Quit>("Quit").quitt);

        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    T Add<T>(string name) where T : MonoBehaviour
    {
        GameObject game_object = new GameObject(name);
        game_object.transform.SetParent(canvas.transform);
        T behaviour = game_object.AddComponent<T>();
        behaviours.Add(behaviour);
        return behaviour;
    }

    TMP_InputField Field(string name)
    {
        return fields[name] = Add<TMP_InputField>(name);
    }

    TMP_Dropdown Dropdown(string name, string[] options, Action changed = null)
    {
        TMP_Dropdown dropdown = dropdowns[name] = Add<TMP_Dropdown>(name);
        dropdown.AddOptions(options.ToList());
        if (changed != null)
        {
            on_change[dropdown] = changed;
        }
        return dropdown;
    }

    void Button(string name, Action on_click)
    {
        buttons[name] = (Add<MonoBehaviour>(name).gameObject, on_click);
    }

    /// <summary>
    /// Sends one typed event and returns what the screen then shows for it.
    /// </summary>
    public string Handle(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        string name = words.Length > 1 ? words[1] : "";
        string value = words.Length > 2 ? words[2] : "";
        try
        {
            switch (words[0])
            {
                case "set" when fields.ContainsKey(name):
                    fields[name].text = value;
                    on_change.GetValueOrDefault(fields[name])?.Invoke();
                    return Show_Field(name);
                case "pick" when dropdowns.ContainsKey(name):
                    TMP_Dropdown dropdown = dropdowns[name];
                    int index = dropdown.options.FindIndex(option => option.text == value);
                    dropdown.value = index >= 0 ? index : int.Parse(value);
                    on_change.GetValueOrDefault(dropdown)?.Invoke();
                    return name == "type" ? Show_Dropdown(name) + Show_Dropdown("preset1") : Show_Dropdown(name);
                case "toggle" when toggles.ContainsKey(name):
                    toggles[name].isOn = value == "on";
                    return Show_Toggle(name);
                case "click" when buttons.ContainsKey(name):
                    if (buttons[name].button.transform.parent == null)
                    {
                        return $"There is no {name} button on the screen.\n";
                    }
                    buttons[name].on_click();
                    return name == "simulate" ? Show_Result()
                        : name == "add_foe" ? Show_Dropdown("foe") + Show_Dropdown("foe2") + Show_Field("foe_name")
                        : name == "fetch" ? Show_Buttons()
                        : $"{name} clicked\n";
                case "hide":
                    Row(int.Parse(name)).GetComponent<Dont_Have>().no_mod();
                    return Show_Result();
                case "show":
                    return Show();
                default:
                    return help;
            }
        }
        catch (Exception e)
        {
            return "Exception: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
        }
    }

    public List<GameObject> Rows()
    {
        List<GameObject> rows = new List<GameObject>();
        foreach (Transform row in calc.Text_Header.transform)
        {
            rows.Add(row.gameObject);
        }
        return rows;
    }

    GameObject Row(int number) => Rows()[number - 1];

    string Show_Field(string name)
    {
        Image image = fields[name].GetComponent<Image>();
        string colour = image == null ? "" : image.color.Equals(Color.green) ? " (green)" : image.color.Equals(Color.red) ? " (red)" : " (white)";
        return $"{name}: \"{fields[name].text}\"{colour}\n";
    }

    string Show_Dropdown(string name)
    {
        TMP_Dropdown dropdown = dropdowns[name];
        string chosen = dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "";
        return $"{name}: {chosen} [{string.Join(" | ", dropdown.options.Select(option => option.text))}]\n";
    }

    string Show_Toggle(string name)
    {
        return $"{name}: {(toggles[name].isOn ? "on" : "off")}\n";
    }

    public string Show_Result()
    {
        string result = string.Join("\n", calc.Top_Values.Select(text => text.text.TrimEnd('\n'))) + "\n";
        int number = 1;
        foreach (GameObject row in Rows())
        {
            result += $"row {number++} (y {row.transform.position.y}): {row.transform.Find("Text (TMP)").GetComponent<TMP_Text>().text} [hide]\n";
        }
        return result;
    }

    public string Show()
    {
        return string.Concat(fields.Keys.Select(Show_Field)) + string.Concat(dropdowns.Keys.Select(Show_Dropdown))
            + string.Concat(toggles.Keys.Select(Show_Toggle))
            + Show_Buttons() + Show_Result();
    }

    string Show_Buttons()
    {
        return "Buttons: " + string.Join(", ", buttons.Keys.Where(key => buttons[key].button.transform.parent != null)) + "\n";
    }
}
