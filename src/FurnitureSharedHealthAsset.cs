/*
 * Holds shared health settings for one kind of furniture, plus running statistics on collision
 * speeds. CollectStat sorts each positive speed into bands below 0.15, 0.33 and 0.75, above the
 * damage cap, or normal. It adds the speed, or the cap, to the matching totals and recomputes the
 * averages. ResetStat zeroes every counter. As a ScriptableObject, these values sit on one asset
 * shared by every piece that references it.
 */
using UnityEngine;

[CreateAssetMenu]
public class FurnitureSharedHealthAsset : ScriptableObject
{
    public FurnitureType furnitureType;
    [Range(0, 200)]
    public int startHealth;
    [Range(0, 0.99f)]
    public float maxDmgTreshold;
    public bool destroyable;

    //DEBUG  DATA--data for hp balancing statistics
    public float velocitySum;
    public int velocityNumber;
    public int velocityNormal;
    public int velocityLow1;
    public int velocityLow2;
    public int velocityLow3;
    public int velocityCap;


    public float dmgSum;
    public float dmgLow1;
    public float dmgLow2;
    public float dmgLow3;
    public float dmgCap;
    public float dmgNormal;
    public float dmgAvg;
    public float dmgNormalAvg;

    public void ResetStat()
    {
        velocitySum = 0;
        velocityNumber = 0;
        velocityLow1 = 0;
        velocityLow2 = 0;
        velocityLow3 = 0;
        velocityCap = 0;
        velocityNormal = 0;

        dmgSum = 0;
        dmgLow1 = 0;
        dmgLow2 = 0;
        dmgLow3 = 0;
        dmgCap = 0;
        dmgAvg = 0;
        dmgNormal = 0;
        dmgNormalAvg = 0;
    }
    public void CollectStat(float vm)
    {
        if (vm <= 0) return;

        velocitySum += vm;
        velocityNumber++;

        if (vm < 0.15f)
        {
            velocityLow1++;
            dmgSum += vm;
            dmgLow1 += vm;
        }
        else if (vm < 0.33f)
        {
            velocityLow2++;
            dmgSum += vm;
            dmgLow2 += vm;
        }
        else if (vm < 0.75f)
        {
            velocityLow3++;
            dmgSum += vm;
            dmgLow3 += vm;
        }
        else if (vm > startHealth * maxDmgTreshold)
        {
            velocityCap++;
            // Capped impacts add the cap itself, without the minimum of 1 used in
            // FurnitureProperties; e.g. startHealth 100 and threshold 0.2 add 20 for an impact of
            // 35.
            dmgSum += startHealth * maxDmgTreshold;
            dmgCap += (startHealth * maxDmgTreshold);
        }
        else
        {
            dmgSum += vm;
            dmgNormal += vm;
            velocityNormal++;
        }

        // Average over every recorded impact, including the small bands; velocityNumber is at
        // least 1 here because of the early return.
        dmgAvg = (dmgSum / velocityNumber);

        if (velocityNormal > 0)
        {
            dmgNormalAvg = (dmgNormal / velocityNormal);
        }
    }
}
