/*
 * Drives a Scene through text commands and checks its output, fields, dropdowns and written files.
 * Restart_And_Show builds a new Scene in the same working directory, so whatever it shows must
 * come from saved files or prefs rather than the earlier Scene's memory.
 */
using System.IO;
using System.Linq;
using Xunit;

public class Tools_Tests : Scene_Test
{
    string Restart_And_Show(string dropdown)
    {
        scene = new Scene();
        // Picking index 0 makes the dropdown print its option list, which the tests then search.
        return scene.Handle("pick " + dropdown + " 0");
    }

    [Fact]
    public void A_typed_weapon_name_turns_the_field_green_or_red()
    {
        Assert.Equal("weapon2: \"Storm Rifle\" (green)\n", Run("set weapon2 Storm Rifle"));
        // The name match is case-sensitive, so the lowercase name turns red.
        Assert.Equal("weapon2: \"storm rifle\" (red)\n", Run("set weapon2 storm rifle"));
    }

    [Fact]
    public void An_added_foe_joins_both_dropdowns_and_foes_csv_unless_two_types_match()
    {
        string foes = File.ReadAllText("Assets/Resources/foes.csv");
        // Heat is picked twice among the three types, so the add is refused and nothing changes.
        Run("set foe_name Warden", "set foe_hp 9000", "set foe_shields 1000", "set foe_armour 200", "pick foe_type1 Heat", "pick foe_type2 Heat", "pick foe_type3 Cold", "click add_foe");
        Assert.Equal(foes, File.ReadAllText("Assets/Resources/foes.csv"));
        Assert.Equal(4, scene.dropdowns["foe"].options.Count);

        // With Heat, Toxin and Cold now distinct, the foe is appended as a CSV line and the name
        // field is cleared.
        Run("pick foe_type2 Toxin", "click add_foe");
        Assert.Equal(foes + "Warden,Heat,Toxin,Cold,9000,1000,200\n", File.ReadAllText("Assets/Resources/foes.csv"));
        Assert.Equal("", scene.fields["foe_name"].text);
        Assert.Contains("Best Weapon: Harrier Rifle", Run("pick foe Warden", "pick foe2 Warden", "set weapon1 Harrier Rifle", "set slots 1", "click simulate"));
        Assert.Contains("| Warden]", Restart_And_Show("foe2"));
    }

    [Fact]
    public void A_hidden_mod_leaves_the_panel_and_its_list_until_mods_are_renewed()
    {
        Run("set weapon1 Harrier Rifle", "set slots 2", "pick preset1 Cold Rounds", "click simulate");
        Assert.Contains("row 1 (y 930): Cold Rounds [hide]\nrow 2 (y 830): ", Run("show"));
        // After hiding, the last row line is numbered 1 and sits at y 830.
        Assert.StartsWith("row 1 (y 830): ", Run("hide 1").Split('\n').Last(line => line.StartsWith("row")));
        Assert.Single(scene.Rows());
        // Heat Rounds and Toxin Rounds being adjacent shows Cold Rounds left the list, even after
        // a restart.
        Assert.Contains("| Heat Rounds | Toxin Rounds |", Restart_And_Show("preset1"));

        Run("click renew");
        Assert.Contains("Cold Rounds", Restart_And_Show("preset1"));
    }
}
