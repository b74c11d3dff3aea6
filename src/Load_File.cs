using UnityEngine;

/// <summary>
/// Called by the calculator as Load_Mods to build each weapon type's mod list.
/// </summary>
public class Load_File : MonoBehaviour
{
}
