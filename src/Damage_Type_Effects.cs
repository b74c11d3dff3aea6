/*
 * Static formulas for status effect values over time. In most methods, status_per_second times
 * damage_percantage acts as a rate, second is elapsed time, and max (six times
 * duration_multiplyer, eight for Corrosive) caps how many seconds count. Several methods return a
 * fixed cap once the rate passes the point where the formula would reach that cap.
 */
using UnityEngine;



/// <summary>
/// Damage type stacks
/// </summary>
public class Damage_Type_Effects : MonoBehaviour
{
    /// <summary>
    /// Grows by 0.05 per unit of rate per counted second, capped at 0.25: rate 1 at second 3 with
    /// multiplier 1 gives 0.15.
    /// </summary>
    public static float Puncture_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 6f * duration_multiplyer;

        if (status_per_second*damage_percantage > 5/Mathf.Clamp(second,1,max))
        {
            return 0.25f;
        } else
        {
            return status_per_second * damage_percantage * 0.05f * Mathf.Clamp(second, 1, max);
        }
    }

    /// <summary>
    /// Counts second minus one, up to floor(max) once second reaches max + 1. Rate 2 at second 4
    /// with max 6 gives 0.35 × 2 × 3 = 2.1; seconds 0 and 1 give 0.
    /// </summary>
    public static float Slash_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 6f * duration_multiplyer;
        if (second == 0)
        {
            return 0;
        } else
        {
            return 0.35f * status_per_second * damage_percantage * ((second >= max + 1) ? Mathf.Floor(max) : second -1);
        }
    }

    /// <summary>
    /// Linear in rate and counted seconds, with no cap.
    /// </summary>
    public static float Elemental_Damage_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 6f * duration_multiplyer;

        return 0.5f * status_per_second * damage_percantage * Mathf.Clamp(second, 1, max);
    }

    /// <summary>
    /// At a rate of 1/max or above, steps to 0.15, 0.4 and 0.5 for seconds 1, 2 and 3 onward. Other
    /// cases use the formula clamped to 0.5: rate 0.1 with max 6 at second 2 gives 0.18.
    /// </summary>
    public static float Heat_Armour_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 6f * duration_multiplyer;

        if (status_per_second * damage_percantage >= 1/max)
        {
            if (second == 1)
            {
                return 0.15f;
            } else if (second == 2)
            {
                return 0.4f;
            } else if (second >= 3)
            {
                return 0.5f;
            }
        } 
        return Mathf.Clamp(0.15f * second * status_per_second * damage_percantage * max, 0, 0.5f);
    }
    
    /// <summary>
    /// Has no time term: 0.3 per unit of rate.
    /// </summary>
    public static float Blast_Damage(float status_per_second, float damage_percantage)
    {
        return 0.3f * status_per_second * damage_percantage;
    }

    public static float Gas_Damage(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 6 * duration_multiplyer;
        if (status_per_second * damage_percantage >= 10/ Mathf.Clamp(second, 1, max))
        {
            return 5f;
        } else
        {
            return 0.5f * status_per_second * damage_percantage * Mathf.Clamp(second, 1, max);
        }
    }

    /// <summary>
    /// The middle tier ignores time: rate 2 at second 3 passes 1/3 but not 10/3, giving 0.2 + 0.12
    /// = 0.32.
    /// </summary>
    public static float Corrosive_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer)
    {
        float max = 8 * duration_multiplyer;

        if (status_per_second * damage_percantage > 10 / Mathf.Clamp(second, 1, max))
        {
            return 0.8f;
        } else if (status_per_second * damage_percantage > 1 / Mathf.Clamp(second, 1, max))
        {
            return 0.2f + Mathf.Clamp(0.06f * status_per_second * damage_percantage, 0f, 0.6f);
        } else
        {
            return 0.2f * status_per_second * damage_percantage;
        }
    }

    /// <summary>
    /// Same three tiers as Corrosive, with bounds of 2 and 4.25, over six seconds per multiplier.
    /// </summary>
    public static float Magnetic_Viral_Effect(float status_per_second, float damage_percantage, float second, float duration_multiplyer) // Viral
    {
        float max = 6f * duration_multiplyer;

        if (status_per_second * damage_percantage > 10f / Mathf.Clamp(second, 1, max))
        {
            return 4.25f;
        } else if (status_per_second * damage_percantage > 1f / Mathf.Clamp(second, 1, max))
        {
            return 2f + Mathf.Clamp(0.25f * status_per_second * damage_percantage, 0, 2.25f);
        } else
        {
            return 2f * status_per_second * damage_percantage;
        }
    }
    public static float Cascadia_Value(float status)    //Used for Scaling with Cascadia Weakness
    {
        return 750 * status;
    }


}
