/*
 * Closes the application; the Unity editor ignores this call.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void quitt()
    {
        Application.Quit();
    }
}
