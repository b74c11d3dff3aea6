/*
 * Builds a Mod_Dictionary of one type from a text asset loaded through Resources.
 */
using UnityEngine;

public class Load_File : MonoBehaviour
{
    public static Mod_Dictionary Load_Mods(string file_name, string mod_type)
    {
        return new Mod_Dictionary(Resources.Load<TextAsset>(file_name).text, mod_type);
    }
}
