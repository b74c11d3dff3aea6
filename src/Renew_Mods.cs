/*
 * Deletes every PlayerPrefs key, so mods hidden through Dont_Have load again on later parses.
 */
using UnityEngine;

public class Renew_Mods : MonoBehaviour
{
    public void Renew()
    {
        PlayerPrefs.DeleteAll();
    }
}
